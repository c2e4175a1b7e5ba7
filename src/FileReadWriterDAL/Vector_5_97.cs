/*
 * Reads and writes one VectorInfo_5_97 record in a text file, and converts it to and from a
 * string, with GenericData doing the parsing from a Type that
 * DALFactory.DataAccess.GetAssemblyTypeVector97 supplies. The path starts from the Vector97 app
 * setting, else 1397.txt, and is kept in FILE_PATH, which each file call re-resolves and leaves
 * for later calls. WriteToVectorInfo_5_97 reads the stored record first and writes only when none
 * was read or it compares greater than the new one.
 */
using System;
using System.IO;
using System.Configuration;
using System.Reflection;
using PRUtility;
using IDAL;
using Model;

namespace FileReadWriterDAL
{
    public class Vector_5_97 : IVector_5_97
    {
        #region Field
        /// <summary>
        /// Shared by all file methods: a path given to one call is kept and reused by later calls
        /// made without a path.
        /// </summary>
        private string FILE_PATH;
        private string WD;
        int indexPosition;
        #endregion

        #region Constructor
        public Vector_5_97()
        {
            this.INDEX_POSITION = -1;
            try
            {
                // A missing or empty setting falls back to 1397.txt, and the catch does the same
                // if reading configuration throws.
                this.FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["Vector97"]) ? "1397.txt" : ConfigurationManager.AppSettings["Vector97"];
            }
            catch
            {
                this.FILE_PATH = "1397.txt";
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
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns null with Err set when no path is left, and null with Err still empty when the
        /// factory supplies no type.
        /// </summary>
        public VectorInfo_5_97 GetVector_5_97(out string Err, string FP = null)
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
                    Err = e.Message;
                    // Clearing the path makes the check below return null with the not-found
                    // message.
                    this.FILE_PATH = null;
                }
            }
            else
            {
                // Without FP the current FILE_PATH, possibly left by an earlier call, is resolved
                // against WD again.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(this.FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            HeaderInfo H = new HeaderInfo();
            GenericData GD = new GenericData();
            Type T = null;
            DALFactory.DataAccess.GetAssemblyTypeVector97(ref T);
            if (string.IsNullOrEmpty(this.FILE_PATH) || T == null) return null;
            VectorInfo_5_97 R = GD.GET_OBJECT<VectorInfo_5_97>(T, this.FILE_PATH, out Err);

            if (R != null && H != null)
            {
                // The returned record always carries a new default HeaderInfo, whatever header it
                // had before.
                R.header = H;

                return R;

            }
            else return null;
        }
        /// <summary>
        /// Never puts a message into Err; a null or empty FP leaves FILE_PATH unchanged.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? fa;
                try
                {
                    fa = File.GetAttributes(FP);
                }
                catch
                {
                    fa = null;
                }

                // FP is used as given unless it exists and is a directory or has no file name
                // part, so a path that does not exist yet, such as C:\out\new.txt, is taken
                // directly.
                if (!(fa != null && (((fa & FileAttributes.Directory) == FileAttributes.Directory) || string.IsNullOrEmpty(Path.GetFileName(FP)))))
                {
                    this.FILE_PATH = FP;
                }
                else
                {

                    // For an existing directory the current file name is kept: FP C:\out with
                    // FILE_PATH 1397.txt gives C:\out\1397.txt; without a usable name Data.txt is
                    // used.
                    if ((fa & FileAttributes.Directory) == FileAttributes.Directory && fa != null && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(this.FILE_PATH)))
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

        public bool WriteToVectorInfo_5_97(VectorInfo_5_97 V97, string FP = null)
        {
            string Msg = "";
            try
            {
                if (FP != null)
                {
                    try
                    {
                        GetFilePath(FP, out Msg);
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    this.FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }

                if (string.IsNullOrEmpty(this.FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }
                // Called without FP, so the FILE_PATH set above goes through Helper.GetfullPath
                // once more before the read.
                VectorInfo_5_97 prev_V97 = this.GetVector_5_97(out Msg);
                // The test reduces to prev_V97 being null or prev_V97.CompareTo(V97) > 0; a failed
                // read leaves prev_V97 null and leads to a write, while a result of 0 or less
                // skips it and the method returns true.
                if ((prev_V97 == null && Helper.IsFileNotExist(Msg)) || (prev_V97 == null && string.IsNullOrWhiteSpace(Msg)) || (prev_V97 == null || prev_V97.CompareTo(V97) > 0))
                {

                    System.Type T = null;
                    DALFactory.DataAccess.GetAssemblyTypeVector97(ref T);

                    GenericData GD = new GenericData();
                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return GD.WriteToGenericObject(V97, T, FILE_PATH, "N");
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
        public VectorInfo_5_97 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA)) return null;
            HeaderInfo H = new HeaderInfo();
            GenericData GD = new GenericData();
            Type T = null;
            VectorInfo_5_97 R = null;
            DALFactory.DataAccess.GetAssemblyTypeVector97(ref T);
            if (T == null) return null;
            try
            {
                R = GD.GET_OBJECT_DATA<VectorInfo_5_97>(T, DATA.ToCharArray(), IS_TANDEM);
                if (R != null && H != null)
                {
                    R.header = H;

                    return R;

                }
                else return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                // R is still null when the parse itself threw, so this normally returns null after
                // logging.
                return R;
            }
        }

        public string GetDataFromObject(VectorInfo_5_97 d)
        {
            try
            {
                Type T = null;
                DALFactory.DataAccess.GetAssemblyTypeVector97(ref T);

                GenericData GD = new GenericData();
                if (T != null)
                {
                    return GD.GetFromoGenericObject(d, T, "N");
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
        public int INDEX_POSITION
        {
            get
            {
                return this.indexPosition;
            }
            set
            {
                this.indexPosition = value;
            }
        }
    }
}
