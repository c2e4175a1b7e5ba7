using IDAL;
using PRUtility;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;

namespace FileReadWriterDAL
{
    /// <summary>
    /// Reads and writes the JENR record file. FILE_PATH is instance state that every read or write
    /// call may overwrite.
    /// </summary>
    public class JENR:IJENR
    {
        #region Properties
        /// <summary>
        /// Path variable to save position of JENR FILE
        /// </summary>
        private string FILE_PATH;        
        /// <summary>
        /// Assigning the path to WorkingDirectory
        /// </summary>
        private string WD;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor to initialize the default path variable to the App.Config key "JENR" or
        /// "WorkingDirectory->JENR" path
        /// </summary>

        public JENR()
        {
            try
            {
                // An empty or missing "JENR" setting falls back to "Jenr.txt". The catch covers a
                // configuration file that fails to load, so FILE_PATH is non-empty after this
                // statement.
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["JENR"]) ?
              "Jenr.txt" : ConfigurationManager.AppSettings["JENR"];

            }
            catch
            {
                FILE_PATH = "Jenr.txt";
            }
            if (string.IsNullOrEmpty(FILE_PATH))
            {
                string workDir;
                try
                {
                    workDir = ConfigurationManager.AppSettings["WorkingDirectory"];
                }
                catch
                {
                    workDir = "";
                }
                if (workDir != "" && workDir.Substring((workDir.Length - 1), 1) != "\\")
                    workDir = workDir + "\\";

                FILE_PATH = workDir + "JENR.txt";
            }

            try
            {
                // May be null when the key is absent; it is used only as the base for
                // Helper.GetfullPath.
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Function to get Jenr file contents as Jenrinfo instance:
        /// 'Err' get output error as reference's value,
        /// in case of completing successully output is empty,
        /// 'FP' can be used if a FILE PATH of Jenr file was entered.
        /// In case 'FP' is NULL a default FP will be used.
        /// In case of completing unsuccessully Function will try to delete broken Jenr file.
        /// </summary>
        public ModelInsideData.JENRInfo GetJENRInfo(out string Err, string FP = null)
        {
            Err = "";
            // When FP is given, GetFilePath replaces FILE_PATH. Otherwise the current FILE_PATH,
            // which may still be a path set by an earlier call with FP, is resolved against WD.
            if (!string.IsNullOrEmpty(FP))
            {

                GetFilePath(FP, out Err);
            }
            else
            {
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }

            // Initializing Generic Object to serialize Jenr object from file
            GenericData ser = new GenericData();
            System.Type _type = null;
           DALFactory.DataAccess.GetAssemblyTypeJENRInfo(ref _type);
            if (string.IsNullOrEmpty(FILE_PATH) || _type == null)
            {
                Err = "File path of file DATA is NULL or empty...";
                return null;
            }
            else
            {
                ModelInsideData.JENRInfo JN = null;
                bool check = true; // To check file once
                bool deleted = false; // To check deleting condition
                // At most two passes. A missing file is created and filled with JENRInfo defaults
                // before reading. If the first read yields null, the file is deleted and the loop
                // runs once more, recreating it with defaults. Example: a corrupt file makes pass
                // 1 read null and delete; pass 2 writes defaults and returns them.
                do
                {
                    deleted = false;
                    try
                    {
                        // If file doesn't exist it'll be created by constructor new instance of Jenrinfo
                        if (!File.Exists(FILE_PATH))
                        {
                            FileInfo f = new FileInfo(FILE_PATH);
                            FileStream fs = f.Create();
                            // The stream is closed before WriteToJENRInfo so the writer can open
                            // the same file.
                            fs.Close();
                            JN = new ModelInsideData.JENRInfo();
                            // At this step Jenr file should be created with default values
                            // of Jenrinfo properties
                            WriteToJENRInfo(JN);
                        }

                        // Getting JENRInfo from the file
                        JN = ser.GET_OBJECT<ModelInsideData.JENRInfo>(_type, FILE_PATH,out Err);

                    }
                    catch (Exception e)
                    {
                        // If this pass created the file, JN already holds the in-memory defaults.
                        // A failing read then still returns them and nothing is deleted.
                        Helper.WriteLog(e.Message);
                    }

                    if (JN == null && check == true) // If Jenr file exits, but contents don't
                    {
                        try
                        {
                            Helper.WriteLog("Delete wrong JENR.txt file");
                            // If the delete throws, deleted stays false, the loop ends and null is
                            // returned with Err from the last read.
                            File.Delete(FILE_PATH);
                            deleted = true; // To check drop file condition
                        }
                        catch
                        {

                        }

                    }
                    check = false; // Setting condition to false to not try to delete each loop round if in read
                    // process of do-while loop there is any exceptions happen
                    // thus it is enough only of first file's processing
                } while (deleted == true);

                return JN;
            }
        }

        /// <summary>
        /// Err is always left empty.
        /// </summary>
        void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? FA = null; /* Do file path has any attributes set */
                try
                {
                    /*
                     * variable to specify the attributes of the file draw on the given path,
                     * whether it Directory or File - "File"
                     */
                   FA =  File.GetAttributes(FP);
                }
                catch
                {
                    FA = null;
                }

                // && binds tighter than ||. FP is taken as the file path when its attributes can't
                // be read (for example, it does not exist yet) or when it is an existing
                // non-directory with a file name.
                if (FA == null || (FA & FileAttributes.Directory) != FileAttributes.Directory
                    && !string.IsNullOrEmpty(Path.GetFileName(FP)))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    // For an existing directory the current file name is kept, e.g. FP "D:\work"
                    // with FILE_PATH "cfg\Jenr2.txt" gives "D:\work\Jenr2.txt". Otherwise
                    // "Jenr.txt" is used under FP.
                    if ((FA & FileAttributes.Directory) == FileAttributes.Directory && FA != null
                          && !string.IsNullOrEmpty(FILE_PATH)
                     && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                    {
                        FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                    }
                    else
                    {
                        FILE_PATH = Path.Combine(FP, "Jenr.txt");
                    }
                }
            }
        }

        /// <summary>
        /// Function to write changes in Jenr file:
        /// 'JNI' is new instance of Jenrinfo with values which will be compared with
        /// the values of JNRInfo instance from file.
        /// Fundtion will change values which are in the file if JNI instance's values are more
        /// 'FP' is a parameter to specify file path of Jenr file. If it is NULL or empty String,
        /// default FP will be used.
        /// 'Err' out is out error of completing
        /// Functiin returns 'true' in case of successful completing and 'false' in error's case
        /// </summary>
        public bool WriteChangesToJENRInfo(ModelInsideData.JENRInfo JNI,out string Err, string FP = null)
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
                    Err = "Path to file is NULL or Empty";
                    return false;
                }
                // This read also creates the file with defaults when it is missing. A null result
                // makes the CompareTo call throw, which the catch turns into false.
                ModelInsideData.JENRInfo JN = GetJENRInfo(out Err, null);
                // JNI is written only when the stored record compares greater than JNI; otherwise
                // nothing is written and true is returned.
                if (JN.CompareTo(JNI) > 0)
                {
                    System.Type _type = null;
                   DALFactory.DataAccess.GetAssemblyTypeJENRInfo(ref _type);
                    GenericData gser = new GenericData();
                    if (_type != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                       return gser.WriteToGenericObject<ModelInsideData.JENRInfo>(JNI, _type, FILE_PATH,"N");
                    }
                    return false;

                }

            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                return false;
            }
            return true;

        }

        /// <summary>
        /// A private method to write in JNENR file JENRInfo instance JNI
        /// </summary>
        private bool WriteToJENRInfo(ModelInsideData.JENRInfo JNI)
        {
            try
            {
                // Getting type of Jenrinfo from assembly MODEL
                // Initializing class GenericData
                System.Type _type = null;
                DALFactory.DataAccess.GetAssemblyTypeJENRInfo(ref _type);
                GenericData gser = new GenericData();

                // If the file was selected and type of Jenrinfo was realized
                if (_type != null && !string.IsNullOrEmpty(FILE_PATH))
                {
                    // When the type or the path is missing, nothing is written and the method
                    // still returns true.
                    return gser.WriteToGenericObject<ModelInsideData.JENRInfo>(JNI, _type, FILE_PATH, "N");
                }


            }

            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Function to get a JNENRInfo instance from DATA by GenericData class
        /// </summary>

        public ModelInsideData.JENRInfo GetObject(string DATA, bool IS_TANDEM = false)
        {
            // Whitespace-only input returns null. Parse exceptions are logged and also give null.
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            // Initializing class GenericData
            GenericData ser = new GenericData();
            // Getting type of Jenrinfo from assembly MODEL
            System.Type _type = null;
            ModelInsideData.JENRInfo JN = null;
            DALFactory.DataAccess.GetAssemblyTypeJENRInfo(ref _type);
            if (_type == null)
                return null;
            try
            {
                JN = ser.GET_OBJECT_DATA<ModelInsideData.JENRInfo>(_type, DATA.ToCharArray(), IS_TANDEM);

            }

            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
            }
            return JN;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Function to get Jenr file contents as Jenrinfo String:
        /// </summary>

        public string GetDataFromObject(ModelInsideData.JENRInfo d)
        {
            try
            {
                System.Type _type = null;
                DALFactory.DataAccess.GetAssemblyTypeJENRInfo(ref _type);
                GenericData gser = new GenericData();
                if (_type != null)
                {
                    return gser.GetFromoGenericObject<ModelInsideData.JENRInfo>(d, _type, "N");
                }

                return null;
            }

            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                return null;
            }
        }
        #endregion
    }
}
