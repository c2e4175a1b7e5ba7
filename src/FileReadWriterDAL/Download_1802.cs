/*
 * Reads and writes a single DownloadInfo_1802 record, from a data file or from a raw string, by
 * passing a layout type from DataAccess to GenericData for parsing and formatting. The file
 * location is kept in the FILE_PATH field. It starts from the Download1802 app setting, or
 * 1802.txt. Each read or write overwrites it, either by resolving an explicit FP through
 * GetFilePath or by passing the stored path and working directory to Helper.GetfullPath. A write
 * first reads the current record back through GetDownload_1802 and rewrites the file only when
 * that comparison calls for it.
 */
using System;
using System.Configuration;
using DALFactory;
//For using Interface
using IDAL;
using PRUtility;
using System.IO;
using System.Reflection;
using Model;
namespace FileReadWriterDAL
{
    /// <summary>
    /// Trình tự: 
    /// 1. GetDownload_1802
    /// </summary>
    public class Download_1802 : IDownload_1802
    {
        /// <summary>
        /// lưu trữ đường dẫn đến FILE DATA
        /// </summary>
        private string FILE_PATH;
        /// <summary>
        /// Working directory from the WorkingDirectory app setting, or null when the setting is
        /// missing or reading it throws.
        /// </summary>
        private string WD;
        public int INDEX_POSITION { get; set; }
        public Download_1802()
        {
            // Starts at -1; nothing in this class changes it.
            INDEX_POSITION = -1;
            try
            {
                // An empty or missing Download1802 setting falls back to 1802.txt, whose file name
                // GetFilePath reuses when FP names a directory.
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Download1802"]) ? "1802.txt" :
                            ConfigurationManager.AppSettings["Download1802"];
            }
            catch
            {
                FILE_PATH = "1802.txt";
            }
            try
            {
                this.WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                this.WD = null;
            }
        }
        #region DOWNLOAD 1802
        /// <summary>
        /// Hàm trả về 1 Download_1802 từ file DATA được chỉ rõ bởi đường dẫn FP 
        /// Nếu đường dẫn đến file !exist SẼ trả về NULL
        /// </summary>
        /// <param name="Err"></param>
        /// <param name="FP"></param>
        /// <returns></returns>
        public DownloadInfo_1802 GetDownload_1802(out string Err, string FP = null)
        {
            Err = "";
            if (FP != null)
            {
                try
                {
                    // Resolution failures become Err and a null FILE_PATH, so the empty-path check
                    // below returns null instead of throwing.
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                // The resolved result replaces FILE_PATH, so later calls on this instance start
                // from it.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            HeaderDownloadInfo hDownload_1802 = new HeaderDownloadInfo();
            GenericData gObj = new GenericData();
            Type T = null;
            DataAccess.GetAssemblyTypeDownload_1802(ref T);
            // Without a layout type nothing can be parsed, so null is returned and Err keeps its
            // current value.
            if (string.IsNullOrEmpty(FILE_PATH) || T == null) return null;

            // GET_OBJECT sets Err, so a null result carries that message back to the caller.
            DownloadInfo_1802 rslt = gObj.GET_OBJECT<DownloadInfo_1802>(T, FILE_PATH, out Err);
            if (rslt != null && hDownload_1802 != null)
            {
                // The record gets a new, empty header, not one read from the file.
                rslt.header = hDownload_1802;
                return rslt;
            }
            return null;
        }

        /// <summary> 
        /// SET CHANGES TO THE DATA FILE OF TYPE Download 1802 BY <see cref="WriteToDownload_1802"/>//WRITE file FILE DATA using GenericData class
        /// </summary>
        /// <param name="D1802"></param>
        /// <param name="FP"></param>
        /// <returns></returns>
        public bool WriteToDownload_1802(DownloadInfo_1802 D1802, string FP = null)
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

                        // Rethrown so the outer catch logs the message and the method returns
                        // false.
                        throw;
                    }
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);


                }
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }
                // Passes FP as null, so the already resolved FILE_PATH goes through
                // Helper.GetfullPath again.
                DownloadInfo_1802 dOld =  GetDownload_1802(out Err, null);

                // The file is rewritten when no existing record was read or when the stored record
                // compares greater than D1802; otherwise nothing is written and the method returns
                // true.
                if ((dOld == null && Helper.IsFileNotExist(Err)) || (dOld == null && string.IsNullOrWhiteSpace(Err)) || 
                    dOld == null || dOld.CompareTo(D1802) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeDownload_1802(ref T);
                    GenericData gObj = new GenericData();
                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return gObj.WriteToGenericObject<DownloadInfo_1802>(D1802, T, FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Leaves FILE_PATH untouched for a null or empty FP. FP is used as is when its attributes
        /// can't be read, or when it names a non-directory that has a file name. For an existing
        /// directory, the current file name is kept: FILE_PATH 1802.txt with FP C:\data gives
        /// C:\data\1802.txt. Otherwise Data.txt is used.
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
                if (!attr.HasValue || ((attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                    return;
                }

                if ((attr & FileAttributes.Directory) == FileAttributes.Directory && !String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                {
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }
                else
                {
                    FILE_PATH = Path.Combine(FP, "Data.txt");
                }
            }
        }
        /// <summary>
        /// TẠO OBJECT Model.DownloadInfo_1802 từ string
        /// </summary>
        /// <param name="DATA"></param>
        /// <returns></returns>
        public DownloadInfo_1802 GetObject(string DATA, bool IS_TANDEM = false)
        {
            // Blank input returns null before the layout type is looked up.
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            HeaderDownloadInfo hDownload_1802 = new HeaderDownloadInfo();
            GenericData gObj = new GenericData();
            Type T = null;
            DownloadInfo_1802 retVal = null;
            DataAccess.GetAssemblyTypeDownload_1802(ref T);
            if (T == null) return null;
            try
            {
                // IS_TANDEM is passed straight through to GET_OBJECT_DATA.
                retVal = gObj.GET_OBJECT_DATA<DownloadInfo_1802>(T, DATA.ToCharArray(), IS_TANDEM);
                if (retVal != null && hDownload_1802 != null)
                {
                    retVal.header = hDownload_1802;
                    return retVal;
                }
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                // retVal is still null if GET_OBJECT_DATA itself threw.
                return retVal;
            }
        }

        /// <summary>
        /// Turns a record back into text with the same layout type and N argument that file writes
        /// use. Returns null, after logging, when the type isn't found or formatting throws.
        /// </summary>
        public string GetDataFromObject(DownloadInfo_1802 d)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeDownload_1802(ref T);
                GenericData gObj = new GenericData();
                if (T != null)
                {
                    return gObj.GetFromoGenericObject<DownloadInfo_1802>(d, T, "N");
                }
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return null;
            }
        }
    }
}
