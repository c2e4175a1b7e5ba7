/*
 * Reads and writes one TkefimFutureInfo_6_3 record as a text file, and converts such records to
 * and from strings, through GenericData with a type from
 * DALFactory.DataAccess.GetAssemblyTypeTkefimFuture_6_3. The file name comes from appSettings,
 * chosen by an N_MESER number, with a numbered .txt default when the key is empty. Each read and
 * write resolves FILE_PATH, from a caller path via GetFilePath or by joining it with the
 * WorkingDirectory setting, and stores it back, so later calls start from the last resolved path.
 * WriteTkefimFuture reads the file first and writes only when nothing was read or the stored
 * record compares greater.
 */
using System;
using System.Configuration;
using System.IO;
using Model;
using IDAL;
namespace FileReadWriterDAL
{
    public class TkefimFuture_6_3 : ITkefimFuture_6_3
    {
        /// <summary>
        /// Starts as the configured name or default and is replaced by each resolved path, so it
        /// carries state from one call to the next.
        /// </summary>
        string FILE_PATH;
        string WD;
        Lazy<Header> H = null;
        public TkefimFuture_6_3()
        {
            try
            {
                // An empty or missing TkefimFuture03 setting falls back to 1059.txt; the catch
                // covers a failing configuration read.
                this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture03"]) ? "1059.txt" : ConfigurationManager.AppSettings["TkefimFuture03"];
                
            }
            catch
            {
                this.FILE_PATH = "1059.txt";
            }
            try
            {
                this.WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                this.WD = null;
            }
            this.H = new Lazy<Header>();
        }
        

        /// <summary>
        /// Maps N_MESER to a setting and default: 0, 3 and any unlisted number (6, 12, negatives)
        /// use TkefimFuture03 or 1059.txt, while 4, 5 and 7 to 11 each have their own, e.g. 7 reads
        /// TkefimFuture07 and falls back to 1062.txt.
        /// </summary>
        private void GET_FILE_PATH_N_MESER(int N_MESER=0)
        {
            switch (N_MESER)
            {
                case 0:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture03"]) ? "1059.txt" : ConfigurationManager.AppSettings["TkefimFuture03"];
                    break;
                case 3:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture03"]) ? "1059.txt" : ConfigurationManager.AppSettings["TkefimFuture03"];
                    break;
                case 4:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture04"]) ? "1060.txt" : ConfigurationManager.AppSettings["TkefimFuture04"];                    
                    break;
                case 5:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture05"]) ? "1061.txt" : ConfigurationManager.AppSettings["TkefimFuture05"];                    
                    break;
                case 7:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture07"]) ? "1062.txt" : ConfigurationManager.AppSettings["TkefimFuture07"];                    
                    break;
                case 8:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture08"]) ? "1063.txt" : ConfigurationManager.AppSettings["TkefimFuture08"];                    
                    break;
                case 9:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture09"]) ? "1064.txt" : ConfigurationManager.AppSettings["TkefimFuture09"];                    
                    break;
                case 10:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture10"]) ? "1065.txt" : ConfigurationManager.AppSettings["TkefimFuture10"];                    
                    break;
                case 11:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture11"]) ? "1066.txt" : ConfigurationManager.AppSettings["TkefimFuture11"];                    
                    break;
                default:
                    this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimFuture03"]) ? "1059.txt" : ConfigurationManager.AppSettings["TkefimFuture03"];
                    break;
            }
        }

        /// <summary>
        /// Selects the file by N_MESER; if that lookup throws, FILE_PATH falls back to 1059.txt.
        /// </summary>
        public TkefimFuture_6_3(Int32 N_MESER)
        {
            try
            {
                GET_FILE_PATH_N_MESER(N_MESER);
                    
            }
            catch
            {
                this.FILE_PATH = "1059.txt";
            }
            try
            {
                this.WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                this.WD = null;
            }
            this.H = new Lazy<Header>();
        }



        /// <summary>
        /// A non-null FP takes priority and N_MESER is then ignored. Returns null when no path
        /// results (Err holds the not-found message), when the type is missing, or when GET_OBJECT
        /// fails, leaving its Err.
        /// </summary>
        public TkefimFutureInfo_6_3 GetTkefimFuture(out string Err,String FP = null, Int32 N_MESER=0)
        {
            Err = "";
            if (FP != null)
            {

                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception e)
                {
                    // FILE_PATH is cleared so the empty check below returns null; its not-found
                    // message replaces this exception text.
                    Err = e.Message;
                    this.FILE_PATH = null;
                }
            }
            else
            {
                // N_MESER 0 keeps the current FILE_PATH, including one resolved by an earlier
                // call.
                if (N_MESER != 0) GET_FILE_PATH_N_MESER(N_MESER);
                // Stored back, so a later call passes this already resolved path through
                // GetfullPath again.
                this.FILE_PATH = PRUtility.Helper.GetfullPath(this.FILE_PATH, this.WD);
            }
            if (string.IsNullOrEmpty(this.FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            else
            {


                HeaderInfo h = new HeaderInfo();
                GenericData g = new GenericData();

                Type requiredType = null;
                // Fills requiredType by reference; a null type returns null without reading the
                // file.
                DALFactory.DataAccess.GetAssemblyTypeTkefimFuture_6_3(ref requiredType);
                if (string.IsNullOrEmpty(this.FILE_PATH) || requiredType == null) return null;
                else
                {

                    TkefimFutureInfo_6_3 t = g.GET_OBJECT<TkefimFutureInfo_6_3>(requiredType, FILE_PATH, out Err);

                    if (t != null && h != null)
                    {
                        t.header = h;
                        return t;
                    }
                    else return null;
                }
            }
        }

        /// <summary>
        /// A path whose attributes cannot be read (e.g. one not yet created) or an existing file is
        /// used as given. An existing directory keeps the current file name: FP C:\out with
        /// FILE_PATH data\1060.txt gives C:\out\1060.txt. An empty FP changes nothing.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? attr = null;
                try
                {
                    attr = File.GetAttributes(FP);
                }
                catch
                {
                    attr = null;
                }

                // && binds tighter than ||, so an unreadable path skips the file name check.
                if (attr == null || (attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP)))
                {
                    this.FILE_PATH = FP;
                }
                else
                {
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory && !string.IsNullOrEmpty(this.FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(this.FILE_PATH)))
                    {
                        this.FILE_PATH = Path.Combine(FP, Path.GetFileName(this.FILE_PATH));
                    }
                    else
                    {
                        // Used when the current FILE_PATH has no file name, or FP exists but
                        // yields none.
                        this.FILE_PATH = Path.Combine(FP, "1059.txt");
                    }
                }
            }
        }

        public bool WriteTkefimFuture(TkefimFutureInfo_6_3 TFI, String FP = null, Int32 N_MESER = 0)
        {
            string Err = "";
            try
            {

                if (FP != null)
                {
                    try
                    {
                        GetFilePath(FP, out Err);
                    }
                    catch
                    {
                        // Reaches the outer catch, which logs the message and returns false.
                        throw;
                    }
                }
                else
                {
                    if (N_MESER != 0) GET_FILE_PATH_N_MESER(N_MESER);
                    this.FILE_PATH = PRUtility.Helper.GetfullPath(this.FILE_PATH, this.WD);
                }
                if (string.IsNullOrEmpty(this.FILE_PATH))
                {

                    throw (new ApplicationException("ERROR: Path to File not found..."));
                }
                // Resolves the path again inside GetTkefimFuture with the same FP and N_MESER.
                TkefimFutureInfo_6_3 FromFile = GetTkefimFuture(out Err, FP, N_MESER);
                // FromFile == null alone satisfies the test, so the write happens whenever nothing
                // was read, for any reason, or when the stored record's CompareTo against TFI is
                // positive.
                if (FromFile == null && PRUtility.Helper.IsFileNotExist(Err) || FromFile == null && string.IsNullOrWhiteSpace(Err) || FromFile == null || FromFile.CompareTo(TFI) > 0)
                {
                    Type requiredType = null;
                    DALFactory.DataAccess.GetAssemblyTypeTkefimFuture_6_3(ref requiredType);

                    GenericData g = new GenericData();
                    if (requiredType != null && (!string.IsNullOrEmpty(this.FILE_PATH)))
                    {
                        return g.WriteToGenericObject<TkefimFutureInfo_6_3>(TFI, requiredType, this.FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                PRUtility.Helper.WriteLog(e.Message);
                return false;
            }
            // Reached when the stored record does not compare greater than TFI: nothing is
            // written, yet true is returned.
            return true;
        }

        /// <summary>
        /// Parses a string instead of a file, passing IS_TANDEM on; null or whitespace DATA, or a
        /// missing type, gives null.
        /// </summary>
        public TkefimFutureInfo_6_3 GetObject(string DATA, Boolean IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            HeaderInfo h = new HeaderInfo();
            GenericData g = new GenericData();
            Type requiredType = null;
            TkefimFutureInfo_6_3 t = null;
            DALFactory.DataAccess.GetAssemblyTypeTkefimFuture_6_3(ref requiredType);
            if (requiredType == null) return null;
            try
            {
                t = g.GET_OBJECT_DATA<TkefimFutureInfo_6_3>(requiredType, DATA.ToCharArray(), IS_TANDEM);

                if (t != null && h != null)
                {
                    t.header = h;
                    return t;
                }
                else return null;

            }
            catch (Exception e)
            {
                PRUtility.Helper.WriteLog(e.Message);
            }
            // Null after a logged parser exception, since t is only assigned once GET_OBJECT_DATA
            // returns.
            return t;
        }

        /// <summary>
        /// Serialises with the same type and N argument as the writer; returns null, logging any
        /// exception, on failure. FILE_PATH is untouched.
        /// </summary>
        public string GetDataFromObject(TkefimFutureInfo_6_3 d)
        {
            try
            {
                Type requiredType = null;

                DALFactory.DataAccess.GetAssemblyTypeTkefimFuture_6_3(ref requiredType);

                GenericData g = new GenericData();
                if (requiredType != null)
                {
                    return g.GetFromoGenericObject<TkefimFutureInfo_6_3>(d, requiredType, "N");

                    
                }
                else
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                PRUtility.Helper.WriteLog(e.Message);
                return null;
            }
        }


    }
}
