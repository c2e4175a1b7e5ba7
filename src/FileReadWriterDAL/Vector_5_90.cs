/*
 * Reads and writes one fixed-width VectorInfo_5_90 record in a text file, with the same path
 * handling, compare-before-write rule and GenericData calls as Vector_5_6. The extra step concerns
 * a redefined area: each repetition holds a raw method1_or_method2 string that, depending on
 * card_type_method, is parsed into MethodFields1 or MethodFields2 after a file read. Before a
 * write, those typed fields are serialized back into the string. FILE_PATH is state shared across
 * calls, rewritten by reads and writes.
 */
using IDAL;
using Model;
using PRUtility;
using System;
using System.IO;
using System.Reflection;
using DALFactory;

namespace FileReadWriterDAL
{
    public class Vector_5_90 : IVector_5_90
    {
        private enum SUG_METHOD
        {

            SUG_METHOD1 = 1,
            SUG_METHOD2 = 2

        }
        /// <summary>
        /// Target path from the Vector90 setting or 1390.txt, replaced by each call that resolves a
        /// path.
        /// </summary>
        private string FILE_PATH;
        private string WD;
        public int INDEX_POSITION { get; set; }
        public Vector_5_90()
        {
            INDEX_POSITION = -1;
            try
            {

                FILE_PATH = String.IsNullOrEmpty((System.Configuration.ConfigurationManager.AppSettings["Vector90"])) ? "1390.txt" : System.Configuration.ConfigurationManager.AppSettings["Vector90"];
            }
            catch
            {
                FILE_PATH = "1390.txt";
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
        /// Expands each repetition's raw method1_or_method2 text into MethodFields1 when
        /// card_type_method is 1, or into MethodFields2 when it is 2; blank text or other method
        /// codes leave both untouched. Any exception, such as one from a null repetitions array, is
        /// swallowed, and V90 is returned with whatever was filled so far.
        /// </summary>
        private VectorInfo_5_90 SetRedefinesFields(VectorInfo_5_90 V90)
        {
            if (V90 == null) return null;
            try
            {
                GenericData genericData = new GenericData();

                for (int i = 0; i < V90.repetitions.Length; i++)
                {
                    if (V90.repetitions[i].card_type_method == 1 && !String.IsNullOrWhiteSpace(V90.repetitions[i].method1_or_method2))
                    {
                        Type T = DataAccess.GetTypeVector90Method1();
                        V90.repetitions[i].methodFields1 = genericData.GET_OBJECT_DATA<MethodFields1>(DataAccess.GetTypeVector90Method1(), V90.repetitions[i].method1_or_method2.ToCharArray(), false);

                    }
                    else if (V90.repetitions[i].card_type_method == 2 && !String.IsNullOrWhiteSpace(V90.repetitions[i].method1_or_method2))
                    {
                        V90.repetitions[i].methodFields2 = genericData.GET_OBJECT_DATA<MethodFields2>(DataAccess.GetTypeVector90Method2(), V90.repetitions[i].method1_or_method2.ToCharArray(), false);

                    }
                    
                }
            }
            catch { }
            return V90;
        }

        /// <summary>
        /// Reverse of SetRedefinesFields: serializes the typed fields back into method1_or_method2
        /// so the write carries them. When the serializer returns null, the text becomes five '0'
        /// characters. Repetitions without a matching typed object keep their current text, and
        /// exceptions are swallowed.
        /// </summary>
        private VectorInfo_5_90 GetRedefinesFields(VectorInfo_5_90 V90)
        {
            if (V90 == null) return null;
            try
            {
               GenericData genericData = new GenericData();

                for(int i=0;i< V90.repetitions.Length;i++)
                {
                    Type T;
                    string tmpData;
                    if (V90.repetitions[i].card_type_method == 1 && V90.repetitions[i].methodFields1 != null)
                    {
                        T = DataAccess.GetTypeVector90Method1();

                        tmpData = genericData.WriteFromGenericObjectToString<MethodFields1>(V90.repetitions[i].methodFields1, T);
                        if (tmpData != null)
                            V90.repetitions[i].method1_or_method2 = tmpData;
                        else V90.repetitions[i].method1_or_method2 = new string('0', 5);

                    }
                    else if (V90.repetitions[i].card_type_method == 2 && V90.repetitions[i].methodFields2 != null)
                    {
                        T = DataAccess.GetTypeVector90Method2();
                        tmpData = genericData.WriteFromGenericObjectToString<MethodFields2>(V90.repetitions[i].methodFields2, T);

                        if (tmpData != null)
                            V90.repetitions[i].method1_or_method2 = tmpData;
                        else V90.repetitions[i].method1_or_method2 = new string('0', 5);
                    }
                    
                }
            }
            catch { }
            return V90;
        }



        /// <summary>
        /// Same path resolution and null and Err rules as GetVector_5_6; a successful read then
        /// runs SetRedefinesFields and attaches a new, empty HeaderInfo.
        /// </summary>
        public VectorInfo_5_90 GetVector_5_90(out string Err, string FP=null)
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
                    FILE_PATH = null;


                }
            }
            else
            {
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";

                return null;

            }

                HeaderInfo header = new HeaderInfo();
                GenericData genericData = new GenericData();

                Type T = null;
                DataAccess.GetAssemblyTypeVector90(ref T);
                if (String.IsNullOrEmpty(FILE_PATH) || T == null) return null;
                VectorInfo_5_90 V = genericData.GET_OBJECT<VectorInfo_5_90>(T, FILE_PATH, out Err);

                if (V != null && header != null)
                {
                    V = SetRedefinesFields(V);
                    V.header = header;
                    return V;
                }
            return null;

        }

        /// <summary>
        /// Same resolution as in Vector_5_6: a path that cannot be read for attributes, or an
        /// existing file path, is used as is, and an existing directory gets the current file name
        /// or Data.txt appended.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!String.IsNullOrEmpty(FP))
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

                if (fa == null || ((fa & FileAttributes.Directory) != FileAttributes.Directory && !String.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    if ((fa & FileAttributes.Directory) == FileAttributes.Directory && fa != null && !String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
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
        /// Writes V90 only when no record is read back or the stored one's CompareTo(V90) is
        /// positive, and returns true without writing otherwise; failures are logged and give
        /// false. GetRedefinesFields runs just before the write so the raw method strings match the
        /// typed fields.
        /// </summary>
        public bool WriteToVectorInfo_5_90(VectorInfo_5_90 V90, string FP = null)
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
                if (String.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // Re-reads through GetVector_5_90 with FP null, which expands the FILE_PATH
                // resolved above.
                VectorInfo_5_90 tmp = GetVector_5_90(out Err);

                if ((tmp == null && Helper.IsFileNotExist(Err)) || (tmp == null && String.IsNullOrWhiteSpace(Err)) || tmp == null || tmp.CompareTo(V90) > 0)
                {
                    Type T = null;
                DataAccess.GetAssemblyTypeVector90(ref T);

                    GenericData genericData = new GenericData();
                    if (T != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        V90 = GetRedefinesFields(V90);
                        return genericData.WriteToGenericObject<VectorInfo_5_90>(V90, T, FILE_PATH, "N");
                    }
                    return false;
                }

            }
            catch (Exception Ex)
            {
                Helper.WriteLog(Ex.Message);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Parses a record from a string. Unlike GetVector_5_90, it does not run
        /// SetRedefinesFields, so methodFields1 and methodFields2 stay as the parser left them.
        /// Blank input, an unresolved type or a parse that throws gives null.
        /// </summary>
        public VectorInfo_5_90 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (String.IsNullOrWhiteSpace(DATA)) return null;


            HeaderInfo header = new HeaderInfo();
            GenericData genericData = new GenericData();
            Type T = null;
            VectorInfo_5_90 V90 = null;
           DataAccess.GetAssemblyTypeVector90(ref T);
            if (T == null) return null;
            try
            {
                V90 = genericData.GET_OBJECT_DATA<VectorInfo_5_90>(T, DATA.ToCharArray(), IS_TANDEM);

                if (V90 != null && header != null)
                {
                    V90.header = header;
                    return V90;
                }
                else return null;
            }
            catch (Exception Ex)
            {
                Helper.WriteLog(Ex.Message);

            }




            return V90;

        }

        /// <summary>
        /// Serializes d through GenericData without running GetRedefinesFields first, so the raw
        /// method strings are written as they stand; it returns null on an unresolved type or an
        /// exception.
        /// </summary>
        public string GetDataFromObject(VectorInfo_5_90 d)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeVector90(ref T);

                GenericData genericData = new GenericData();
                if (T != null)
                {


                    return genericData.GetFromoGenericObject<VectorInfo_5_90>(d, T, "N");
                }
                else return null;

            }
            catch (Exception Ex)
            {
                Helper.WriteLog(Ex.Message);
                return null;
            }
        }

         

    }
}
