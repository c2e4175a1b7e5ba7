/*
 * Reads and writes one VectorInfo_5_34 record in a text file, and converts the record to and from
 * a data string. FILE_PATH is seeded from configuration, and each read or write stores its
 * resolved path back into it, so later calls on the same instance start from the last resolved
 * path. Resolution runs through GetFilePath when a path is supplied, and through
 * PRUtility.Helper.GetfullPath with WD otherwise. A Type from DALFactory.DataAccess tells
 * GenericData how to parse or format the record. A write reads the stored record first and
 * replaces it only when that read returns null or the stored record compares greater than the new
 * one.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace FileReadWriterDAL
{
   public class Vector_5_34:IDAL.IVector_5_34
    {
        /// <summary>
        /// Per-instance path that persists between calls; each read or write overwrites it.
        /// </summary>
        private string FILE_PATH;

        private string WD; //working diectory
        private int indexPosition;
        public int INDEX_POSITION { get => indexPosition; set => indexPosition=value; }
        public Vector_5_34() {

            INDEX_POSITION = -1;

            // Defaults to 1334.txt when the Vector34 setting is missing or empty, or when
            // configuration access throws.
            try { FILE_PATH = string.IsNullOrEmpty(  ConfigurationManager.AppSettings["Vector34"]) ? "1334.txt" : ConfigurationManager.AppSettings["Vector34"]; } catch { FILE_PATH = "1334.txt"; }
            // Null when configuration cannot be read; WD is only handed on to GetfullPath.
            try { WD = ConfigurationManager.AppSettings["WorkingDirectory"]; } catch { WD = null; }
        }

        /// <summary>
        /// This method provides the Model VectorInfo_5_34
        /// </summary>
        /// <param name="Err"> A generic output error string which indicates error condition</param>
        /// <param name="FP"> File Path to read form, normally left null</param>
        /// <returns></returns>
        public Model.VectorInfo_5_34 GetVector_5_34(out string Err, string FP = null)
        {

            Err = "";
            // Any non-null FP goes through GetFilePath, and an empty one leaves the current
            // FILE_PATH in place.
            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    // After FILE_PATH is cleared, the empty check below returns null and replaces
                    // Err with the generic path message.
                    Err = ex.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                // Without FP, GetfullPath recombines the stored path with WD on every call and the
                // result is kept.
                FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }


            // The result receives this new default HeaderInfo, replacing any header set while
            // reading.
            Model.HeaderInfo hdr = new Model.HeaderInfo();
            GenericData G = new GenericData();
            Type T = null;
            DALFactory.DataAccess.GetAssemblyTypeVector34(ref T);
            
            // Because an empty path has already returned, only the type lookup can fail here,
            // yielding null with Err still empty.
            if (string.IsNullOrEmpty(FILE_PATH) || T == null) return null;  

            Model.VectorInfo_5_34 V= G.GET_OBJECT<Model.VectorInfo_5_34>(T, FILE_PATH, out Err);

            if (V != null && hdr != null)
            {
                V.header = hdr;


                return V;

            }
            else return null;
        }



        /// <summary>
        /// FP becomes the file path as is when it does not exist, cannot be inspected, or names an
        /// existing file. For an existing directory, the current file name is appended, e.g. F:\in
        /// with 1334.txt gives F:\in\1334.txt, or Data.txt when no file name is available. Err is
        /// always emptied.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {

            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {

                FileAttributes? Attr;
                Attr = null;
                // Ignoring the failure lets a path to a file that does not exist yet pass through
                // as the target.
                try { Attr = File.GetAttributes(FP); }
                catch { }

                if (!Attr.HasValue
                    || ((Attr & FileAttributes.Directory) != FileAttributes.Directory
                    && !string.IsNullOrEmpty(Path.GetFileName(FP))))
                {

                    FILE_PATH = FP;
                }
                else
                {
                    if ((Attr & FileAttributes.Directory) == FileAttributes.Directory
                        && !string.IsNullOrEmpty(FILE_PATH)
                        && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                    { FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH)); }
                    else
                    { FILE_PATH = Path.Combine(FP, "Data.txt"); }
                }


            }

        }


        /// <summary>
        /// Write Model VectorInfo_5_34 to file
        /// </summary>
        /// <param name="V34"></param>
        /// <param name="FP">Forced to Write to File (FP)</param>
        /// <returns> true on successful write</returns>
        public bool WriteToVectorInfo_5_34(Model.VectorInfo_5_34 V34, string FP = null)
        {
            string Err = "";
            try
            {
                if (FP != null)
                {
                    // The bare rethrow sends GetFilePath exceptions to the outer catch, which logs
                    // them and returns false.
                    try
                    { GetFilePath(FP, out Err); }
                    catch { throw; }

                }
                else
                {
                    FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
                }

                // This throw makes the method return false through the outer catch before any read
                // happens.
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // With FP null, the read passes FILE_PATH through GetfullPath a second time.
                var V34_READ = GetVector_5_34(out Err, null);

                // A null read writes regardless of Err, because the third test alone already
                // covers it. An existing record is overwritten only when its CompareTo(V34) is
                // greater than zero; otherwise nothing is written and true is returned.
                if ((V34_READ == null && PRUtility.Helper.IsFileNotExist(Err))
                    || (V34_READ == null && string.IsNullOrWhiteSpace(Err))
                    || V34_READ == null || V34_READ.CompareTo(V34) > 0)
                {
                    Type T = null;
                    DALFactory.DataAccess.GetAssemblyTypeVector34(ref T);
                    GenericData G = new GenericData();

                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return G.WriteToGenericObject<Model.VectorInfo_5_34>(V34, T, FILE_PATH, "N");
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return false;
            }

            return true;
        }
      
        /// <summary>
        /// This method provides the Model VectorInfo_5_34 from string
        /// </summary>
        /// <param name="DATA"> A string in standard format</param>
        /// <param name="IS_TANDEM"> A bool true represents TANDEM machine</param>
        /// <returns></returns>
        public Model.VectorInfo_5_34 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA)) return null;
          
            Model.HeaderInfo hdr = new Model.HeaderInfo();
            GenericData G = new GenericData();
            Type T = null;          
            Model.VectorInfo_5_34 V = null;
            DALFactory.DataAccess.GetAssemblyTypeVector34(ref T);

            if (T == null) return null;
            try
            {
                // If this throws, V is still null, so the catch also returns null.
                V = G.GET_OBJECT_DATA<Model.VectorInfo_5_34>(T, DATA.ToCharArray(), IS_TANDEM);
                if (V != null && hdr != null)
                {
                    V.header = hdr;
                    return V;

                }
                else return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return V;
            }

        }

        /// <summary>
        /// This method provides the data string from Model VectorInfo_5_34
        /// </summary>
        /// <param name="D"> A model VectorInfo_5_34 type</param>,
        /// <returns></returns>
        public string GetDataFromObject(Model.VectorInfo_5_34 D)
        {
            try
            {
                Type T = null;
                DALFactory.DataAccess.GetAssemblyTypeVector34(ref T);
                GenericData G = new GenericData();

                if (T != null)
                {
                    // A missing type and a logged exception both come back to the caller as null.
                    return G.GetFromoGenericObject<Model.VectorInfo_5_34>(D, T, "N");

                }
                return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

    }//end of class
}
