/*
 * Reads and writes one TecrotShitaZeroInfo_4_2 record in a text file and converts it to and from a
 * string. The field layout is left to GenericData and to the record type that
 * DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero returns. The constructor takes the file
 * name and working directory from app settings. Each read or write then sets FILE_PATH, either
 * from a caller-supplied path through GetFilePath or by joining it with the working directory
 * through Helper.GetfullPath. FILE_PATH is instance state, so a path passed to one call stays in
 * effect for later calls. Writing first reads the stored record and replaces it only when the
 * comparison allows.
 */
using EarthquakeInformationInside;
using IDAL;
using Model;
using PRUtility;
using StructSerializer;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FileReadWriterDAL
{
    /// <summary>
    /// Local earthquake alert by seismometer
    /// </summary>
    public partial class TecrotShitaZero : ITecrotShitaZero
    {
        /// <summary>
        /// File to read and write; starts as the configured name and is overwritten by each path
        /// resolution.
        /// </summary>
        string FILE_PATH;
        /// <summary>
        /// Working directory from configuration, or null when the setting cannot be read; only
        /// joined in when no explicit path is passed.
        /// </summary>
        string WD;
        /// <summary>
        /// Character offset shared by the recursive line parser in TecrotShitaZeroTypes; -1 means
        /// no offset is active.
        /// </summary>
        int indexPosition;

        public int INDEX_POSITION
        {
            get { return indexPosition; }
            set { indexPosition = value; }
        }

        public TecrotShitaZero()
        {
            INDEX_POSITION = -1;
            try
            {
                // An unset or empty TecrotShitaZero setting falls back to the default file name,
                // as does any exception while reading the settings.
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["TecrotShitaZero"]) ? "1202.txt" : ConfigurationManager.AppSettings["TecrotShitaZero"];
            }
            catch
            {
                FILE_PATH = "1202.txt";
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

        /// <summary>
        /// Gets the tecrot shita zero using the this Method and reading the file path
        /// that have been initialized in the Constructor
        /// </summary>
        /// <param name="Err">Any error that occurs</param>
        /// <param name="FP">The path to the file if any to substitute with existing one from the constructor
        /// is supplied
        /// </param>
        /// <returns></returns>
        public TecrotShitaZeroInfo_4_2 GetTecrotShitaZero(out string Err, string FP = null)
        {
            Err = "";
            // An explicit path replaces FILE_PATH as GetFilePath resolves it, without the
            // working-directory join used in the other branch.
            if (FP != null)
            {
                try
                {
                    this.GetFilePath(FP, out Err);
                }
                catch(Exception ex)
                {
                    // A failed resolution clears FILE_PATH so the check below returns null, and
                    // this message replaces the one from the exception.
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
            HeaderInfo header = new HeaderInfo();

            GenericData genericData = new GenericData();
            Type GenericType = null;
            DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
            if (string.IsNullOrEmpty(FILE_PATH) || GenericType == null) return null;
            // Err is overwritten here with whatever GET_OBJECT reports.
            TecrotShitaZeroInfo_4_2 data = genericData.GET_OBJECT<TecrotShitaZeroInfo_4_2>(GenericType, FILE_PATH, out Err);
            if (data != null && header != null)
            {
                // The returned record carries a freshly constructed HeaderInfo, not one read from
                // the file.
                data.header = header;
                return data;
            }
            return null;
        }

        /// <summary>
        /// Resolves FP into FILE_PATH. A path that does not exist, or an existing file, is used as
        /// is. For an existing directory, the file name of the current FILE_PATH is appended, or
        /// "Data.txt" when it has none. For example, with FILE_PATH "1202.txt" and FP an existing
        /// folder "data", the result is Path.Combine("data", "1202.txt"). A null or empty FP leaves
        /// FILE_PATH unchanged, and Err always comes back empty.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? fa;
                try
                {
                    // GetAttributes throws for a missing path; the null that results makes the
                    // path be treated as a file name.
                    fa = File.GetAttributes(FP);
                }
                catch
                {
                    fa = null;
                }
                if (fa == null || ((fa & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    // Reusing the current file name lets a caller switch folders and keep the same
                    // file.
                    if ((fa & FileAttributes.Directory) == FileAttributes.Directory && fa != null && 
                        !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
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
        /// Takes a TecrotShitaZeroInfo_4_2 as a parameter and then write it to the file as read from the config file on the constructor or the FILE_PATH variable 
        /// </summary>
        /// <param name="t_zero"></param>
        /// <returns></returns>
        public bool WriteToTecrotShitaZero(TecrotShitaZeroInfo_4_2 t_zero, string FP = null)
        {
            string Err = "";
            try
            {
                if(FP != null)
                {
                    try
                    {
                        // A resolution error is rethrown to the outer handler, which logs it and
                        // returns false.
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
                    throw new ApplicationException("ERROR: Path to File not found...");
                }


                // Passing null runs FILE_PATH through Helper.GetfullPath once more before the
                // read.
                TecrotShitaZeroInfo_4_2 firstData = GetTecrotShitaZero(out Err, null);
                // The record is written whenever none could be read, for any reason, or when the
                // stored one compares greater than t_zero. Otherwise nothing is written and true
                // is returned below.
                if ((firstData == null && Helper.IsFileNotExist(Err))  || (firstData == null && string.IsNullOrWhiteSpace(Err))
                    || firstData == null || firstData.CompareTo(t_zero) > 0)
                {
                    Type GenericType = null;
                    DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
                    GenericData genericData = new GenericData();
                    if (GenericType != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        // Returns the write result directly; "N" is passed unchanged to
                        // GenericData.
                        return genericData.WriteToGenericObject<TecrotShitaZeroInfo_4_2>(t_zero, GenericType, FILE_PATH, "N");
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

      #region String MetaData

        /// <summary>
        /// Gets the TecrotShitaZeroInfo_4_2 from the TecrotShitaZero Type
        /// </summary>
        public TecrotShitaZeroInfo_4_2 GetObject(string DATA, bool IS_TANDEM = false)
        {
            // Parses a record from a string instead of a file; blank input or an unknown record
            // type gives null.
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            HeaderInfo header = new HeaderInfo();

            GenericData genericData = new GenericData();
            Type GenericType = null;
            TecrotShitaZeroInfo_4_2 data = null;
            DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
            if (GenericType == null) return null;
            try
            {
                data = genericData.GET_OBJECT_DATA<TecrotShitaZeroInfo_4_2>(GenericType, DATA.ToCharArray(), IS_TANDEM);
                if (data != null && header != null)
                {
                    data.header = header;
                    return data;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                // Logs the exception and returns data, which is still null when GET_OBJECT_DATA
                // itself threw.
                return data;
            }
            return null;
        }

        /// <summary>
        /// Converts a Model.TecrotShitaZeroInfo_4_2 object to string
        /// </summary>
        public string GetDataFromObject(TecrotShitaZeroInfo_4_2 d)
        {
            // Inverse of GetObject: formats d into the record string with the same "N" argument as
            // the file write; any failure is logged and gives null.
            try
            {
                Type GenericType = null;
                DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
                GenericData genericData = new GenericData();
                if (GenericType != null)
                {
                    return genericData.GetFromoGenericObject<TecrotShitaZeroInfo_4_2>(d, GenericType, "N");
                }
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return null;
            }
        }

        #endregion
    }
}
