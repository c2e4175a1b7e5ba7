/*
 * Loads, stores and converts one VectorInfo_5_64 record kept in a text file. The path starts as
 * the "Vector64" setting (default "1364.txt") plus the "WorkingDirectory" setting. Each read or
 * write either passes that path through Helper.GetfullPath or rebuilds it from a caller path in
 * GetFilePath. FILE_PATH is a field that these calls overwrite, so a path chosen in one call
 * carries into the next call on the same instance. Text conversion in both directions uses
 * GenericData with a type obtained from DataAccess.
 */
using System;
using System.IO;
using Model;
using IDAL;
using System.Configuration;
using PRUtility;
using DALFactory;
using System.Reflection;

namespace FileReadWriterDAL
{
    public class Vector_5_64 : IVector_5_64
    {
        /// <summary>
        /// Overwritten by each read or write call, and set to null when resolving a caller path
        /// throws; an empty value makes those calls fail.
        /// </summary>
        private string FILE_PATH = string.Empty;
        private string WD = string.Empty;
        public int INDEX_POSITION { get; set; }
        public Vector_5_64()
        {
            INDEX_POSITION = -1;

            try
            {
                // An empty or missing "Vector64" value, or a configuration error, leaves the
                // default "1364.txt".
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Vector64"]) ? "1364.txt" : ConfigurationManager.AppSettings["Vector64"];
            }
            catch
            {
                FILE_PATH = "1364.txt";
            }
            try
            {
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
        }

        public VectorInfo_5_64 GetVector_5_64(out string Err, string FP = null)
        {
            Err = "";
            // Any non-null FP skips Helper.GetfullPath; an empty FP leaves FILE_PATH unchanged,
            // since GetFilePath ignores empty input.
            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    // Clearing FILE_PATH makes the check below return null, while Err keeps the
                    // exception message.
                    Err = ex.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            HeaderInfo head = new HeaderInfo();
            GenericData gd = new GenericData();
            Type type = null;
            DataAccess.GetAssemblyTypeVector64(ref type);
            if (string.IsNullOrEmpty(FILE_PATH) || type == null)
                return null;

            // this can return null
            VectorInfo_5_64 v64 = gd.GET_OBJECT<VectorInfo_5_64>(type, FILE_PATH, out Err);
            // A null from GET_OBJECT is returned as null with the Err it set; a loaded record gets
            // a freshly constructed HeaderInfo.
            if (v64 != null && head != null)
            {
                v64.header = head;
                return v64;
            }

            return null;
        }

        /// <summary>
        /// Example: with FP an existing directory "D:\in" and FILE_PATH "1364.txt", FILE_PATH
        /// becomes "D:\in\1364.txt"; if FILE_PATH has no file-name part it becomes
        /// "D:\in\Data.txt". A path whose attributes cannot be read, such as one that does not
        /// exist yet, is used as given.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? fileAttributes = null;

                try
                {
                    fileAttributes = File.GetAttributes(FP);
                }
                catch
                {
                    fileAttributes = null;
                }

                // && binds tighter than ||, so FP is taken as the file when its attributes are
                // unknown, or when it is not a directory and has a file-name part.
                if (fileAttributes == null || (fileAttributes & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP)))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    if ((fileAttributes & FileAttributes.Directory) == FileAttributes.Directory && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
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

        public bool WriteToVectorInfo_5_64(VectorInfo_5_64 V64, string FP = null)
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
                        throw;
                    }
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }

                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw (new ApplicationException("ERROR: Path to File not found..."));
                }

                // Reads the stored record from the path just resolved, which is passed through
                // Helper.GetfullPath once more.
                VectorInfo_5_64 db = GetVector_5_64(out Err);

                // The write runs whenever db is null or db.CompareTo(V64) is positive; a zero or
                // negative comparison skips it and the method returns true.
                if (db == null && Helper.IsFileNotExist(Err) || db == null && string.IsNullOrWhiteSpace(Err) || db == null || db.CompareTo(V64) > 0)
                {
                    Type type = null;
                    DataAccess.GetAssemblyTypeVector64(ref type);
                    GenericData gdVector = new GenericData();
                    if (type != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return gdVector.WriteToGenericObject<VectorInfo_5_64>(V64, type, FILE_PATH, "N");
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

        // Attach header here
        public VectorInfo_5_64 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA))
                return null;

            HeaderInfo head = new HeaderInfo();
            GenericData gd = new GenericData();
            Type type = null;
            VectorInfo_5_64 v64 = null;
            DataAccess.GetAssemblyTypeVector64(ref type);

            if (type == null)
                return null;
            try
            {
                v64 = gd.GET_OBJECT_DATA<VectorInfo_5_64>(type, DATA.ToCharArray(), IS_TANDEM);

                if (v64 != null && head != null)
                {
                    v64.header = head;
                    return v64;
                }
                return null;
            }
            catch (Exception ex)
            {
                // After a logged exception v64 is returned, and it is null when GET_OBJECT_DATA
                // itself threw.
                Helper.WriteLog(ex.Message);
            }
            return v64;
        }

        /// <summary>
        /// Returns null when no type is found or on any exception, which is logged.
        /// </summary>
        public string GetDataFromObject(VectorInfo_5_64 d)
        {
            try
            {
                Type type = null;
                DataAccess.GetAssemblyTypeVector64(ref type);
                GenericData gdVector = new GenericData();
                if (type != null)
                {
                    return gdVector.GetFromoGenericObject<VectorInfo_5_64>(d, type, "N");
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
