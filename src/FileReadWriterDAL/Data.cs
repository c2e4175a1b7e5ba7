using System;
using System.Configuration;
using ModelInsideData;
using DALFactory;
//For using Interface
using IDAL;
using PRUtility;
using System.IO;
using System.Reflection;
namespace FileReadWriterDAL
{
    /// <summary>
    /// Reads and writes one DataInfo record through GenericData. FILE_PATH is shared state, so a
    /// path set by one call stays in effect for the calls after it.
    /// </summary>
    public class Data : IData
    {
        /// <summary>
        /// lưu trữ đường dẫn đến FILE DATA
        /// </summary>
        private string FILE_PATH;
        private string WD;
        public Data()
        {
            try
            {
                // Falls back to "Data.txt" when the "DATA" setting is missing or empty, or when
                // reading the config throws.
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["DATA"]) ? "Data.txt" : ConfigurationManager.AppSettings["DATA"];
            }
            catch
            {
                FILE_PATH = "Data.txt";
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                string WD;
                try
                {
                    WD = ConfigurationManager.AppSettings["WorkingDirectory"] ?? "";
                }
                catch
                {
                    WD = "";
                }
                if (!string.IsNullOrEmpty(WD) && WD.Substring(WD.Length - 1, 1) != "\\")
                    WD += "\\";
                FILE_PATH = WD + "DATA.txt";
            }

            try
            {
                // The local WD above shadows this field. Later calls pass this field to
                // Helper.GetfullPath to resolve FILE_PATH.
                this.WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                this.WD = null;
            }
        }
        /// <summary>
        /// Hàm trả về 1 DataInfo từ file DATA được chỉ rõ bởi đường dẫn FP 
        /// Nếu file !exist SẼ tạo file mới
        /// </summary>
        /// <param name="Err"></param>
        /// <param name="FP"></param>
        /// <returns></returns>
        public DataInfo GetDataInfo(out string Err, string FP = null)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                GetFilePath(FP, out Err);
            }
            else
            {
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            GenericData gObj = new GenericData();
            Type T = null;
            DataAccess.GetAssemblyTypeDataInfo(ref T);
            // Setting Err here overwrites any message from GetFilePath.
            if (string.IsNullOrEmpty(FILE_PATH) || T == null)
            {
                Err = "File path of file DATA is NULL or empty...";
                return null;
            }
            DataInfo rslt = null;
            bool bRepair = true;
            bool reload = false;
            // The loop runs at most twice. A file that cannot be read is deleted once, and the
            // next pass recreates it with a default DataInfo. bRepair is cleared after the first
            // pass, so a second failure returns null with Err set.
            do
            {
                reload = false;
                try
                {
                    // A new file first gets a default DataInfo written into it, so the read below
                    // has something to parse.
                    if (!File.Exists(FILE_PATH))//create new file if not exist
                    {
                        FileInfo f = new FileInfo(FILE_PATH);
                        FileStream fs = f.Create();
                        fs.Close();
                        rslt = new DataInfo();
                        WriteToDataInfo(rslt);
                    }
                    // The read runs every time, so even a freshly created file is returned as
                    // parsed from disk.
                    rslt = gObj.GET_OBJECT<DataInfo>(T, FILE_PATH, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    Helper.WriteLog(ex.Message);
                }

                if (rslt == null && bRepair)
                {
                    try
                    {
                        Helper.WriteLog("Delete wrong DATA.txt file");
                        // If the delete throws, reload stays false and null is returned.
                        File.Delete(FILE_PATH);
                        reload = true;
                    }
                    catch { }
                }
                bRepair = false;
            }
            while (reload);
            return rslt;
        }

        /// <summary>
        /// A path that cannot be read (missing or inaccessible) is taken as a file path, even if it
        /// names a folder. For an existing folder, the current file name is kept inside it, e.g.
        /// FILE_PATH "C:\app\Data.txt" with FP "D:\x" gives "D:\x\Data.txt". "Data.txt" is used
        /// only when FILE_PATH has no file name.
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

                if ((attr & FileAttributes.Directory) == FileAttributes.Directory  && !String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                {
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }
                else
                {
                    FILE_PATH = Path.Combine(FP,"Data.txt");
                }
            }
        }
        /// <summary> 
        /// in this version CHANGED BY <see cref="WriteToDataInfo"/>//WRITE file FILE DATA using GenericData class
        /// </summary>
        /// <param name="d"></param>
        /// <param name="Err"></param>
        /// <param name="FP"></param>
        /// <returns></returns>
        public bool WriteChangesToDataInfo(DataInfo d, out string Err, string FP = null)
        {
            Err = "";
            try
            {
                if (!string.IsNullOrEmpty(FP))
                {
                    GetFilePath(FP, out Err);
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    Err += " Path to file is NULL or Empty ";
                    return false;
                }
                // Reading first may create the file with a default record, or delete and recreate
                // one that cannot be parsed.
                DataInfo dOld = GetDataInfo(out Err, FILE_PATH);
                // Writes only when the stored record compares greater than d. Otherwise the method
                // returns true and leaves the file unchanged.
                if (dOld.CompareTo(d) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeDataInfo(ref T);
                    GenericData gObj = new GenericData();
                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return gObj.WriteToGenericObject<DataInfo>(d, T, FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch(Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// CHANGES HAVE BEEN WRITTEN (Write Info to the file DATA, usually when INIT APP)
        /// </summary>
        /// <param name="DI"></param>
        private bool WriteToDataInfo(DataInfo DI)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeDataInfo(ref T);
                GenericData gObj = new GenericData();
                if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                {
                    return gObj.WriteToGenericObject<DataInfo>(DI, T, FILE_PATH, "N");
                }
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// TẠO OBJECT RaeadWrite.DataInfo từ string
        /// </summary>
        /// <param name="DATA"></param>
        /// <returns></returns>
        public DataInfo GetObject(string DATA)
        {
            // Blank input returns null without reaching the serializer.
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            GenericData gObj = new GenericData();
            Type T = null;
            DataInfo retVal = null;
            DataAccess.GetAssemblyTypeDataInfo(ref T);
            if (T == null) return null;
            try
            {
                retVal = gObj.GET_OBJECT_DATA<DataInfo>(T, DATA.ToCharArray(), false);
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when no type is found or serialization throws; the exception is only
        /// logged.
        /// </summary>
        public string GetDataFromObject(DataInfo d)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeDataInfo(ref T);
                GenericData gObj = new GenericData();
                if (T != null)
                {
                    return gObj.GetFromoGenericObject<ModelInsideData.DataInfo>(d, T, "N");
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
