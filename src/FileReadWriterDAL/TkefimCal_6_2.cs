/*
 * Reads and writes a TkefimCalInfo_6_2 record stored as text. The default file name is "1058.txt"
 * unless the "TkefimCal" app setting gives another. The path is resolved either from a
 * caller-supplied path through GetFilePath or through Helper.GetfullPath with the working
 * directory. The result is kept in FILE_PATH, so later calls start from it. Parsing and formatting
 * go to GenericData, using the type returned by DataAccess.GetAssemblyTypeTkefimCal_6_2. Writes
 * happen only when no stored record can be read or the stored one compares greater than the new
 * one.
 */
using System;
using System.Linq;
using StructSerializer;
using System.IO;
using PRUtility;
using DALFactory;
using Model;
using System.Configuration;

namespace FileReadWriterDAL
{
    public class TkefimCal_6_2 : IDAL.ITkefimCal_6_2
    {
        #region "Properties"
        private string FILE_PATH;
        private string WD;

        private System.Lazy<Header> H = null;
        public TkefimCal_6_2()
        {
            try
            {
                // An empty or unreadable setting gives "1058.txt".
                FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings["TkefimCal"]) ? "1058.txt" : ConfigurationManager.AppSettings["TkefimCal"];
            }
            catch
            {
                FILE_PATH = "1058.txt";
            }

            try
            {
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
            H = new System.Lazy<Header>();
        }
        #endregion "Properties

        #region "Public Methods"
        /// <summary>
        /// Read TkefimCalInfo_6_2 Data from File
        /// </summary>
        /// <param name="Err">Errors Data</param>
        /// <param name="FP">Path to File (If Path Contains Directory and File Name, Read Data from the file by the file name. 
        /// If path just Contains Directory, Read Data from File in this directory.)</param>
        /// <returns></returns>
        public TkefimCalInfo_6_2 GetTkefimCal(out string Err, string FP = null)
        {
            Err = "";
            if(FP != null)
            {
                try
                {
                    // An exception from path resolution clears FILE_PATH, so the empty check below
                    // returns the "Path to File not found" error.
                    GetFilePath(FP,out Err); 
                }
                catch (Exception e)
                {
                    Err = e.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                // Without FP, the stored path is passed through Helper.GetfullPath with WD, and
                // the result overwrites FILE_PATH for later calls.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            HeaderInfo H = new HeaderInfo();
            GenericData V = new GenericData();
            Type T = null;

            DataAccess.GetAssemblyTypeTkefimCal_6_2(ref T);
            if (String.IsNullOrEmpty(FILE_PATH) || T == null)
                return null;

            // Parsing is done by GenericData. Whatever header it set is replaced below by a new
            // empty HeaderInfo.
            TkefimCalInfo_6_2 TC = V.GET_OBJECT<TkefimCalInfo_6_2>(T, FILE_PATH, out Err);
            if (TC != null && H != null)
            {
                TC.header = H;
                return TC;
            }
            return null;
        }

        /// <summary>
        /// Turns FP into FILE_PATH. An unreadable or missing path, or an existing file, is used as
        /// given. An existing directory keeps the current file name, so "1058.txt" in "D:\in" gives
        /// "D:\in\1058.txt". With no file name to keep, "Data.txt" is used. An empty FP changes
        /// nothing.
        /// </summary>
        private void GetFilePath(string FP,out string Err)
        {
            Err = "";
            if(!String.IsNullOrEmpty(FP))
            {
                FileAttributes? fileAttr = null;

                try
                {
                    fileAttr = File.GetAttributes(FP);
                }
                catch
                {
                    fileAttr = null;
                }
                
                if(fileAttr == null || ((fileAttr & FileAttributes.Directory) != FileAttributes.Directory && !String.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    if((fileAttr & FileAttributes.Directory) == FileAttributes.Directory && (!String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                    {
                        FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                    }
                    else
                    {
                        FILE_PATH = Path.Combine(FP, "Data.txt");
                    }
                }
            }
        }

        /// <summary>
        /// Insert TkefimCalInfo_6_2 Data to File
        /// </summary>
        /// <param name="TCI">TkefimCalInfo_6_2 Object</param>
        /// <param name="FP">Path to File (If Path Contains Directory and File Name, Write Data to the file by the file name. 
        /// If path just Contains Directory, Write Data to File in this directory.)</param>
        /// <returns></returns>
        public Boolean WriteTkefimCal(TkefimCalInfo_6_2 TCI,string FP = null)
        {
            string Err = "";
            try
            {
                if(FP != null)
                {
                    try
                    {
                        GetFilePath(FP,out Err); 
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }
                if (String.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }
                // Reading with FP null runs the resolved path through Helper.GetfullPath again
                // before loading the stored record for comparison.
                TkefimCalInfo_6_2 OldData = GetTkefimCal(out Err,null);
                // These clauses come down to: write when no stored record was read or it compares
                // greater than TCI. In every other case the method returns true without writing.
                if ((OldData == null && Helper.IsFileNotExist(Err)) || (OldData == null && String.IsNullOrWhiteSpace(Err)) || OldData == null || OldData.CompareTo(TCI) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeTkefimCal_6_2(ref T);
                    GenericData V = new GenericData();
                    if (T != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        // Writes with the "N" flag; false is returned when the type or path is
                        // missing.
                        return V.WriteToGenericObject<TkefimCalInfo_6_2>(TCI, T, FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                // Errors from path resolution or writing are logged and returned as false, so
                // callers see no exception.
                Helper.WriteLog(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Create TkefimCalInfo_6_2 Object From Data
        /// </summary>
        /// <param name="DATA">TkefimCal Data</param>
        /// <param name="IS_TANDEM">Is Tandem</param>
        /// <returns></returns>
        public TkefimCalInfo_6_2 GetObject(string DATA, Boolean IS_TANDEM = false)
        {
            if (String.IsNullOrWhiteSpace(DATA))
                return null;

            HeaderInfo H = new HeaderInfo();
            GenericData V = new GenericData();
            Type T = null;
            TkefimCalInfo_6_2 TC = null;
            DataAccess.GetAssemblyTypeTkefimCal_6_2(ref T);
            if (T == null)
                return null;

            try
            {
                // IS_TANDEM is passed straight to GET_OBJECT_DATA. Blank DATA has already returned
                // null above.
                TC = V.GET_OBJECT_DATA<TkefimCalInfo_6_2>(T, DATA.ToCharArray(),IS_TANDEM);
                if (TC != null && H != null)
                {
                    TC.header = H;
                    return TC;
                }
                return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                // TC is still null here if GET_OBJECT_DATA threw.
                return TC;
            }
        }

        /// <summary>
        /// Return TkefimCalInfo_6_2 Object to String Line
        /// </summary>
        /// <param name="d">TkefimCalInfo_6_2</param>
        /// <returns></returns>
        public string GetDataFromObject(TkefimCalInfo_6_2 d)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeTkefimCal_6_2(ref T);
                GenericData V = new GenericData();
                if (T != null)
                {
                    // The "N" flag matches the one used by WriteTkefimCal, so the returned line
                    // has the same layout as the file contents.
                    return V.GetFromoGenericObject<TkefimCalInfo_6_2>(d, T, "N");
                }
                return null;
            }
            catch(Exception e)
            {
                Helper.WriteLog(e.Message);
                return null;
            }            
        }
        #endregion "Public Methods"
    }
}
