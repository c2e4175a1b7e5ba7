/*
 * Reads and writes one TkefimIsraInfo_6_1 record as a text file and converts such records to and
 * from strings, through GenericData with a type from
 * DALFactory.DataAccess.GetAssemblyTypeTkefimIsra_6_1. The file name comes from the TkefimIsra
 * setting, defaulting to 1056.txt, and each read or write stores its resolved path back into
 * FILE_PATH for later calls. WriteTkefimIsra reads the file's current content first and writes
 * only when nothing can be read or the stored record compares greater than the new one.
 */
using System;
using System.Configuration;
using System.IO;
using Model;
using IDAL;
namespace FileReadWriterDAL
{
    public class TkefimIsra_6_1 : ITkefimIsra_6_1
    {
        /// <summary>
        /// Replaced by each path a read or write resolves, so it carries state between calls.
        /// </summary>
        string FILE_PATH;
        string WD;
        Lazy<Header> H = null;
        public TkefimIsra_6_1()
        {
            try
            {
                // An empty or missing TkefimIsra setting falls back to 1056.txt; the catch covers
                // a failing configuration read.
                this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimIsra"]) ? "1056.txt" : ConfigurationManager.AppSettings["TkefimIsra"];
                
            }
            catch
            {
                this.FILE_PATH = "1056.txt";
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
        /// A non-null FP goes through GetFilePath; otherwise FILE_PATH is joined with WD. Returns
        /// null when no path results (Err holds the not-found message), when the type is missing,
        /// or when GET_OBJECT fails and sets Err.
        /// </summary>
        public TkefimIsraInfo_6_1 GetTkefimIsra(out string Err, string FP = null)
        {
            Err = "";
            if (FP!=null)
            {

                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception e)
                {
                    // Clearing FILE_PATH leads to the not-found branch, whose message replaces
                    // this exception text.
                    Err = e.Message;
                    this.FILE_PATH = null;
                }
            }
            else
            {
                // Stored back, so each later call passes the already resolved path through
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
                DALFactory.DataAccess.GetAssemblyTypeTkefimIsra_6_1(ref requiredType);
                if (string.IsNullOrEmpty(this.FILE_PATH) || requiredType == null) return null;
                else
                {

                    TkefimIsraInfo_6_1 t = g.GET_OBJECT<TkefimIsraInfo_6_1>(requiredType, FILE_PATH, out Err);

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
        /// An unreadable or non-directory path is used as given. An existing directory keeps the
        /// current file name (FP C:\in with FILE_PATH 1056.txt gives C:\in\1056.txt), otherwise it
        /// gets Data.txt rather than 1056.txt. An empty FP changes nothing.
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
                        this.FILE_PATH = Path.Combine(FP, "Data.txt");
                    }
                }
            }
        }

        public bool WriteTkefimIsra(TkefimIsraInfo_6_1 TII, String FP = null)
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
                    this.FILE_PATH = PRUtility.Helper.GetfullPath(this.FILE_PATH, this.WD);
                }
                if (string.IsNullOrEmpty(this.FILE_PATH))
                {

                    throw (new ApplicationException("ERROR: Path to File not found..."));
                }
                // Called without FP, so the check reads the FILE_PATH resolved above, passed
                // through GetfullPath with WD once more rather than GetFilePath.
                TkefimIsraInfo_6_1 FromFile = GetTkefimIsra(out Err);
                // FromFile == null alone satisfies the test, so the write happens whenever nothing
                // was read or the stored record's CompareTo against TII is positive.
                if (FromFile == null && PRUtility.Helper.IsFileNotExist(Err) || FromFile == null && string.IsNullOrWhiteSpace(Err) || FromFile == null || FromFile.CompareTo(TII) > 0)
                {
                    Type requiredType = null;
                    DALFactory.DataAccess.GetAssemblyTypeTkefimIsra_6_1(ref requiredType);

                    GenericData g = new GenericData();
                    if (requiredType != null && (!string.IsNullOrEmpty(this.FILE_PATH)))
                    {
                        return g.WriteToGenericObject<TkefimIsraInfo_6_1>(TII, requiredType, this.FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                PRUtility.Helper.WriteLog(e.Message);
                return false;
            }
            // Reached when the stored record does not compare greater than TII: nothing is
            // written, yet true is returned.
            return true;
        }

        /// <summary>
        /// Parses a string, passing IS_TANDEM on; null or whitespace DATA, or a missing type, gives
        /// null.
        /// </summary>
        public TkefimIsraInfo_6_1 GetObject(string DATA, Boolean IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            HeaderInfo h = new HeaderInfo();
            GenericData g = new GenericData();
            Type requiredType = null;
            TkefimIsraInfo_6_1 t = null;
            DALFactory.DataAccess.GetAssemblyTypeTkefimIsra_6_1(ref requiredType);
            if (requiredType == null) return null;
            try
            {
                t = g.GET_OBJECT_DATA<TkefimIsraInfo_6_1>(requiredType, DATA.ToCharArray(), IS_TANDEM);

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
        /// Serialises with the writer's type and N argument; null, with the exception logged, on
        /// failure.
        /// </summary>
        public string GetDataFromObject(TkefimIsraInfo_6_1 d)
        {
            try
            {
                Type requiredType = null;

                DALFactory.DataAccess.GetAssemblyTypeTkefimIsra_6_1(ref requiredType);

                GenericData g = new GenericData();
                if (requiredType != null)
                {
                    return g.GetFromoGenericObject<TkefimIsraInfo_6_1>(d, requiredType, "N");

                    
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
