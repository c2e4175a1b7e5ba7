/*
 * Reads, parses and writes one VectorInfo_5_82 record kept in a text file, with GenericData doing
 * the conversion through a layout Type obtained from DataAccess.GetAssemblyTypeVector82.
 * GetVector_5_82 and WriteToVectorInfo_5_82 share the mutable FILE_PATH field: each call either
 * redirects it through GetFilePath or replaces it with the GetfullPath result, so later calls
 * without FP start from the last path chosen. GetObject and GetDataFromObject convert between
 * strings and objects without touching the file.
 */
using PRUtility;
using DALFactory;
using IDAL;
using Model;
using System;
using System.IO;

namespace FileReadWriterDAL
{
    public class Vector_5_82 : IVector_5_82
    {
        /// <summary>
        /// Target file; starts as a bare name from configuration and is reassigned by the path
        /// resolution in GetVector_5_82 and WriteToVectorInfo_5_82.
        /// </summary>
        private string FILE_PATH = null;
        private string WD = null;
        private int indexPosition = -1;
        public int INDEX_POSITION { get => indexPosition; set => indexPosition = value; }
        public Vector_5_82()
        {
            INDEX_POSITION = -1;
            try
            {
                // An empty or missing Vector82 setting falls back to 1382.txt, and the catch gives
                // the same default if configuration cannot be read.
                FILE_PATH = string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["Vector82"]) ? "1382.txt" : System.Configuration.ConfigurationManager.AppSettings["Vector82"];
            }
            catch
            {
                FILE_PATH = "1382.txt";
            }
            try
            {
                WD = System.Configuration.ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
        }
        /// <summary>
        /// Returns the stored record, or null with Err set. A non-null FP redirects FILE_PATH
        /// through GetFilePath; otherwise FILE_PATH is overwritten by GetfullPath(FILE_PATH, WD),
        /// so a repeated call resolves the already resolved value.
        /// </summary>
        public VectorInfo_5_82 GetVector_5_82(out string Err, string FP = null)
        {
            Err = "";
            if (FP != null)
            {
                try
                {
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
                FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
            }
            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            HeaderInfo HEADER = new HeaderInfo();
            GenericData gd = new GenericData();
            // Without a layout type nothing can be parsed, so null comes back with Err still
            // empty.
            Type T = null;
            DataAccess.GetAssemblyTypeVector82(ref T);
            if (string.IsNullOrEmpty(FILE_PATH) || T == null)
                return null;
            VectorInfo_5_82 data = gd.GET_OBJECT<VectorInfo_5_82>(T, FILE_PATH, out Err);
            if (data != null && HEADER != null)
            {
                data.header = HEADER;
                return data;
            }
            else
                return null;
        }
        /// <summary>
        /// Maps FP onto FILE_PATH. If its attributes cannot be read (for example it does not exist
        /// yet) or it is a non-directory with a file name, FP is used as is. If it is a directory,
        /// the current file name moves into it: FP "C:\out" with FILE_PATH "1382.txt" gives
        /// "C:\out\1382.txt". Anything else gets Data.txt. An empty FP leaves FILE_PATH unchanged.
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

                if (!attr.HasValue || (attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP)))
                {
                    FILE_PATH = FP;
                }
                else if ((attr & FileAttributes.Directory) == FileAttributes.Directory && attr.HasValue && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                {
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }
                else
                {
                    FILE_PATH = Path.Combine(FP, "Data.txt");
                }
            }
        }
        public bool WriteToVectorInfo_5_82(VectorInfo_5_82 V82, string FP = null)
        {
            string ERR = "";
            try
            {
                if (FP != null)
                {
                    try
                    {
                        GetFilePath(FP, out ERR);
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
                }
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }
                // FP is not passed on, so GetVector_5_82 runs GetfullPath again on the path just
                // chosen.
                VectorInfo_5_82 DATA = GetVector_5_82(out ERR, null);

                // Together these write whenever nothing could be read, whatever ERR says, or when
                // the stored record compares greater than V82; otherwise the file is left alone
                // and true is returned.
                if (DATA == null && PRUtility.Helper.IsFileNotExist(ERR) || DATA == null && string.IsNullOrWhiteSpace(ERR) || DATA == null || DATA.CompareTo(V82) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeVector82(ref T);
                    GenericData gd = new GenericData();
                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return gd.WriteToGenericObject(V82, T, FILE_PATH, "N");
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
        /// <summary>
        /// Parses a record from text instead of the file, forwarding IS_TANDEM; blank input or a
        /// missing layout type gives null.
        /// </summary>
        public VectorInfo_5_82 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA))
                return null;
            HeaderInfo HEADER = new HeaderInfo();
            GenericData gd = new GenericData();
            Type T = null;
            VectorInfo_5_82 DATA_OBJECT = null;
            DataAccess.GetAssemblyTypeVector82(ref T);
            if (T == null)
                return null;
            try
            {
                DATA_OBJECT = gd.GET_OBJECT_DATA<VectorInfo_5_82>(T, DATA.ToCharArray(), IS_TANDEM);
                if (DATA_OBJECT != null && HEADER != null)
                {
                    DATA_OBJECT.header = HEADER;
                    return DATA_OBJECT;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // When GET_OBJECT_DATA throws, DATA_OBJECT was never assigned, so null is returned
                // after logging.
                Helper.WriteLog(ex.Message);
            }

            return DATA_OBJECT;
        }
        /// <summary>
        /// Produces the text form of D with the same layout type and "N" argument used for writing;
        /// null if the type is missing or conversion throws.
        /// </summary>
        public string GetDataFromObject(VectorInfo_5_82 D)
        {
            try
            {
                GenericData gd = new GenericData();
                Type T = null;
                DataAccess.GetAssemblyTypeVector82(ref T);
                if (T != null)
                {
                    return gd.GetFromoGenericObject(D, T, "N");
                }

            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }

            return null;
        }
    }
}
