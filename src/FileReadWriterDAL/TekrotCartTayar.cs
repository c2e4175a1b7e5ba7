/*
 * Reads and writes a TekrotCartTayarInfo_4_4 record held as text in a file, in the fixed-width
 * form described by its StructElementAttribute fields. The constructor takes the default file name
 * and working directory from app settings. Each read or write first resolves the path and stores
 * it back into FILE_PATH, so the path chosen by one call is where the next call starts. Parsing
 * and formatting go to GenericData, with a reflected Type from DataAccess. The older "1" methods
 * and GET_CART_TAYAR do the same work by walking fields with reflection, using INDEX_POSITION as a
 * cursor shared across recursive calls.
 */
using Model;
using PRUtility;
using System.IO;
using System;
using System.Linq;
using System.Text;
using System.Configuration;
using StructSerializer;
using DALFactory;
using System.Reflection;

namespace FileReadWriterDAL
{
    public class TekrotCartTayar : IDAL.ITekrotCartTayar
    {
        #region "Properties"

        /// <summary>
        /// Starts as the configured file name and is replaced by the resolved path on each read or
        /// write, so it carries state from one call to the next.
        /// </summary>
        private string FILE_PATH;
        /// <summary>
        /// Working directory from settings, null when missing; it is handed to Helper.GetfullPath
        /// together with FILE_PATH.
        /// </summary>
        private string WD;

        /// <summary>
        /// Offset cursor for TekrotCartTayarTypes. At -1 or 0, fields go through
        /// Serializer.SetObjectData; above 0 they are read at this offset, which then advances by
        /// each field's size.
        /// </summary>
        private int indexPosition;
        public int INDEX_POSITION { 
            get
            {
                return indexPosition;
            }

            set
            {
                indexPosition = value;
            }
        }

        #endregion "Properties"


        #region "Public Methods"
        /// <summary>
        /// Load Path to File
        /// </summary>
        public TekrotCartTayar()
        {
            INDEX_POSITION = -1;

            try
            {
                // An empty or missing setting falls back to "1204.txt"; the catch gives the same
                // fallback when configuration cannot be read.
                FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings["TekrotCartTayar"]) ? "1204.txt" : ConfigurationManager.AppSettings["TekrotCartTayar"];
            }
            catch
            {
                FILE_PATH = "1204.txt";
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
        /// Read TekrotCartTayar Data from File
        /// </summary>
        /// <param name="Err">Errors Data</param>
        /// <param name="FP">Path to File (If Path Contains Directory and File Name, Read Data from the file by the file name. 
        /// If path just Contains Directory, Read Data from File in this directory.)</param>
        /// <returns></returns>
        public TekrotCartTayarInfo_4_4 GetTekrotCartTayar(out string Err,string FP = null)
        {
            Err = "";
            if(FP != null)
            {
                try
                {
                    // A caller-supplied path replaces FILE_PATH as worked out by GetFilePath and
                    // is not passed through Helper.GetfullPath. An exception here clears FILE_PATH
                    // so the check below returns the path error.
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
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }
            // A new empty HeaderInfo is attached to the result, replacing any header GET_OBJECT
            // set.
            HeaderInfo H = new HeaderInfo();
            GenericData V = new GenericData();
            Type T = null;
            // T is filled by reference; if it stays null the method returns null, leaving Err
            // unchanged.
            DataAccess.GetAssemblyTypeTekrotCartTayar(ref T);
            if (String.IsNullOrEmpty(FILE_PATH) || T == null)
                return null;

            TekrotCartTayarInfo_4_4 TA = V.GET_OBJECT<TekrotCartTayarInfo_4_4>(T, FILE_PATH, out Err);
            if (TA != null && H != null)
            {
                TA.header = H;
                return TA;
            }
            return null;
        }

        /// <summary>
        /// Get File Path To Read and Write Data 
        /// </summary>
        /// <param name="FP">Path to File (If Path Contains Directory and File Name, Read Data from the file by the file name. 
        /// If path just Contains Directory, Read Data from File in this directory.)</param>
        /// <param name="Err">Errors Data</param>
        private void GetFilePath(string FP,out string Err)
        {
            Err = "";
            // An empty FP leaves FILE_PATH as it was.
            if(!String.IsNullOrEmpty(FP))
            {
                FileAttributes? fileAttr = null;

                try
                {
                    // Throws when the path does not exist or cannot be reached; the catch turns
                    // that into null, which the test below treats as a file path.
                    fileAttr = File.GetAttributes(FP);
                }
                catch
                {
                    fileAttr = null;
                }
                
                // FP is used as the file itself when its attributes are unreadable, or when it is
                // an existing non-directory with a file name part.
                if(fileAttr == null || ((fileAttr & FileAttributes.Directory) != FileAttributes.Directory && !String.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    // FP is an existing directory, so the current file name moves into it:
                    // FILE_PATH "1204.txt" with FP "C:\data" gives "C:\data\1204.txt". With no
                    // file name to reuse, "Data.txt" is used.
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
        /// Insert TekrotCartTayar Data To FIle
        /// </summary>
        /// <param name="T_TAYAR">TekrotCartTayarInfo Object</param>
        ///  <param name="FP">Path to File (If Path Contains Directory and File Name, Write Data to the file by the file name. 
        /// If path just Contains Directory, Write Data to File in this directory.)</param>
        /// <returns></returns>
        public bool WriteToTekrotCartTayar(TekrotCartTayarInfo_4_4 T_TAYAR, string FP = null)
        {
            string Err = "";
            try
            {
                if(FP != null)
                {
                    try
                    {
                        // A thrown exception goes on to the outer catch, which logs it and returns
                        // false.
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
                // With FP null, the read passes the path resolved above through Helper.GetfullPath
                // again and loads the stored record so it can be compared with the new one.
                TekrotCartTayarInfo_4_4 OldData = GetTekrotCartTayar(out Err, null);
                // All clauses come down to "no stored record, or the stored one compares greater".
                // Any read failure that yields null therefore leads to a write. Otherwise nothing
                // is written and the method returns true.
                if ((OldData == null && Helper.IsFileNotExist(Err)) || (OldData == null && String.IsNullOrWhiteSpace(Err)) || OldData == null || OldData.CompareTo(T_TAYAR) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeTekrotCartTayar(ref T);
                    GenericData V = new GenericData();
                    if (T != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        // The record is written to the resolved path with the mode flag "N". The
                        // return value comes from WriteToGenericObject.
                        return V.WriteToGenericObject<TekrotCartTayarInfo_4_4>(T_TAYAR, T, FILE_PATH, "N");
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
        /// Create TekrotCartTayarInfo Object From Data
        /// </summary>
        /// <param name="DATA">Tecrot Cart Tayar Data</param>
        /// <param name="IS_TANDEM">Is Tandem</param>
        /// <returns></returns>
        public TekrotCartTayarInfo_4_4 GetObject(string DATA, Boolean IS_TANDEM = false)
        {
            // Null, empty or whitespace-only input returns null before any reflection is done.
            if (String.IsNullOrWhiteSpace(DATA))
                return null;

            HeaderInfo H = new HeaderInfo();
            GenericData V = new GenericData();
            Type T = null;
            TekrotCartTayarInfo_4_4 TA = null;
            DataAccess.GetAssemblyTypeTekrotCartTayar(ref T);
            if (T == null)
                return null;

            try
            {
                // The text is parsed as a char array, and IS_TANDEM is passed through to
                // GET_OBJECT_DATA unchanged.
                TA = V.GET_OBJECT_DATA<TekrotCartTayarInfo_4_4>(T, DATA.ToCharArray(),IS_TANDEM);
                if (TA != null && H != null)
                {
                    TA.header = H;
                    return TA;
                }
                return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                // Returns whatever TA held when the exception was raised, which is null if
                // GET_OBJECT_DATA itself threw.
                return TA;
            }
        }

        /// <summary>
        /// Create Data From TekrotCartTayar Object
        /// </summary>
        /// <param name="d">TekrotCartTayarInfo_4_4</param>
        /// <returns></returns>
        public string GetDataFromObject(TekrotCartTayarInfo_4_4 d)
        {

            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeTekrotCartTayar(ref T);
                GenericData V = new GenericData();
                if (T != null)
                {
                    // Formats the object with the same "N" flag used for file writes, so the
                    // string matches what WriteToTekrotCartTayar would store.
                    return V.GetFromoGenericObject<TekrotCartTayarInfo_4_4>(d, T, "N");
                }
                return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                return null;
            }
        }
        #endregion "Public Methods"
        #region OLD
        /// This code:
        /// 1 - Writes to file.
        /// 2 - Read from File by StructSerializer
        #region "Old Methods Dont use"

        /// <summary>
        /// Read TekrotCartTayar Data
        /// </summary>
        /// <returns></returns>
        /// 
        public TekrotCartTayarInfo_4_4 GetTekrotCartTayar1()
        {
            string Data = "";
            Header H = new Header();
            // Reads the header and the body from FILE_PATH as currently stored, with no path
            // resolution. The path is only resolved if an earlier call resolved it.
            HeaderInfo HI = H.GetHeader(FILE_PATH, out Data);
            TekrotCartTayarInfo_4_4 shinut = GET_CART_TAYAR();
            if (shinut != null && HI != null)
            {
                shinut.header = HI;
                return shinut;
            }
            return null;
        }

        /// <summary>
        /// Insert TekrotCartTayar Data To File
        /// </summary>
        /// <param name="T_TAYAR"></param>
        /// <returns></returns>
        public bool WriteToTekrotCartTayar1(TekrotCartTayarInfo_4_4 T_TAYAR)
        {
            string Err = "";
            TekrotCartTayarInfo_4_4 OldData;
            if (T_TAYAR == null)
                return false;
            try
            {
                // The comparison uses the GenericData reader, which resolves FILE_PATH, and not
                // the reflection-based GET_CART_TAYAR.
                OldData = GetTekrotCartTayar(out Err, null);
                if (OldData == null || OldData.CompareTo(T_TAYAR) > 0)
                {
                    if (String.IsNullOrEmpty(FILE_PATH))
                        return false;
                    Type T = null;
                    StringBuilder S_B = new StringBuilder("");
                    Assembly A = DataAccess.GetAssemblyTypeTekrotCartTayar(ref T); 
                    if(T != null && A != null)
                    {
                        // Fields are visited in the order GetFields returns them, and that order
                        // sets where each value sits in the output line. The header field is
                        // written by Header.
                        foreach (FieldInfo NEXT_FIELD in T.GetFields())
                        {
                             if (NEXT_FIELD.Name == "header")
                            {
                                Header H = new Header();
                                H.GetWriteHeaderData(T_TAYAR.header, ref S_B);
                            }
                            else
                            {
                                GetWriteTecrotShitaOneData(T_TAYAR, NEXT_FIELD, A, T, ref S_B);
                            }
                        }
                        // An empty builder, or a missing type or assembly, gives false and nothing
                        // is written.
                        if (S_B != null && S_B.Length > 0)
                        {
                            return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), Serializer.encoding);
                        }
                    }
                    
                    return false;
                }
            }
            catch(Exception e)
            {
                Helper.WriteLog(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write One Data to TekrotCartTayar Class
        /// </summary>
        /// <param name="T_TAYAR"></param>
        /// <param name="NEXT_FIELD"></param>
        /// <param name="H_ASS"></param>
        /// <param name="H_TYPE"></param>
        /// <param name="S_B"></param>
        private void GetWriteTecrotShitaOneData(TekrotCartTayarInfo_4_4 T_TAYAR, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            // Appends one field of the record to S_B, padded or cut to the StructElementAttribute
            // size by Helper.GetFormatData. A null field value throws on ToString, and the caller
            // catches that and returns false.
            Type FIELD_TYPE = Serializer.GetFieldType(NEXT_FIELD);

            object[] AttributesArr = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (AttributesArr != null)
            {
                foreach (Attribute ATTRIBUTE in AttributesArr)
                {
                    StructElementAttribute SEA = ATTRIBUTE as StructElementAttribute;
                    if (SEA == null)
                        continue;
                    // Strings and primitives are written directly. Other non-array types, such as
                    // decimal or enums, are not primitive and add nothing.
                    if (FIELD_TYPE == typeof(String) || FIELD_TYPE.IsPrimitive == true)
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(T_TAYAR).ToString(), SEA.Size,true,true));
                    }
                    else if (FIELD_TYPE.IsArray == true)
                    {
                        // Array fields write each element's attributed fields one after another.
                        // Arrays nested inside an element are skipped by the continue below.
                        object[] FIELD_VALUE = (object[])NEXT_FIELD.GetValue(T_TAYAR);

                        for (int i = 0; i < FIELD_VALUE.Length; i++)
                        {
                            FieldInfo[] A_F = FIELD_VALUE[i].GetType().GetFields();
                            foreach (FieldInfo A_NEXT_FIELD in A_F)
                            {
                                Type A_FIELD_TYPE = Serializer.GetFieldType(A_NEXT_FIELD);
                                object[] AA_ARR = A_NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
                                if (AA_ARR != null && AA_ARR.Length > 0)
                                {
                                    foreach (Attribute ATTRIBUTE1 in AA_ARR)
                                    {
                                        StructElementAttribute SEA1 = ATTRIBUTE1 as StructElementAttribute;
                                        if (SEA1 == null)
                                            continue;
                                        if(A_FIELD_TYPE.IsArray == true)
                                        {
                                            continue;
                                        }
                                        S_B.Append(Helper.GetFormatData(A_NEXT_FIELD.GetValue(FIELD_VALUE[i]).ToString(), SEA1.Size,true,true));
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Return TekrotCartTayar Read From File
        /// </summary>
        /// <returns></returns>
        public TekrotCartTayarInfo_4_4 GET_CART_TAYAR()
        {
            if (String.IsNullOrEmpty(FILE_PATH))
                return null;
            Type T = null;
            Assembly A = DataAccess.GetAssemblyTypeTekrotCartTayar(ref T);
            object T_TEK = null;
            if (A != null && T != null)
            {
                try
                {
                    // Blank lines are ignored. Each remaining line is parsed into a new object,
                    // and only the last line's result is returned.
                    foreach (string LINE in File.ReadAllLines(FILE_PATH).Where(line => !String.IsNullOrWhiteSpace(line)))
                    {
                        T_TEK = TekrotCartTayarTypes(LINE, T);
                        // The cursor is reset after every line so the next line starts with
                        // SetObjectData and not at the previous offset.
                        INDEX_POSITION = -1;
                    }
                    // A file with no non-blank lines leaves T_TEK null, so null is returned.
                    return (TekrotCartTayarInfo_4_4)T_TEK;
                }
                catch(Exception e)
                {
                    Helper.WriteLog(e.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Get TekrotCartTayar From Line
        /// </summary>
        /// <param name="Line"></param>
        /// <param name="T"></param>
        /// <param name="O"></param>
        /// <returns></returns>
        private object TekrotCartTayarTypes(string Line, Type T, object O = null)
        {
            if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] F_I = T.GetFields();
                char[] CHARS = Line.ToCharArray();
                Type H_TYPE = null;
                if(O == null)
                {
                    O = Activator.CreateInstance(T);
                }
                                
                for (int i = 0; i < F_I.Length; i++)
                {
                    // The header is skipped because it is read separately by Header.
                    if (F_I[i].Name == "header")
                    { }
                    else if (F_I[i].MemberType == MemberTypes.Field)
                    {
                        H_TYPE = Serializer.GetFieldType(F_I[i]);

                        object[] T_ARR = F_I[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                        if (T_ARR != null && T_ARR.Length > 0)
                        {
                            StructElementAttribute SEA = null;
                            foreach (Attribute ATTRI in T_ARR)
                            {
                                // SEA ends as the last attribute found. A field with no
                                // StructElementAttribute is skipped by the length check above.
                                SEA = ATTRI as StructElementAttribute;
                                if (SEA == null)
                                    continue;
                            }
                            // Arrays are expanded only on the top-level record; arrays in an
                            // element type are skipped. The length comes from no_entries, so that
                            // field must come before the array in field order to be parsed first.
                            if (H_TYPE.IsArray == true && O.GetType() == typeof(TekrotCartTayarInfo_4_4))
                            {
                                Array T_ARRAY = Array.CreateInstance(H_TYPE.GetElementType(), Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));
                                F_I[i].SetValue(O, T_ARRAY);
                                for (int j = 0; j < T_ARRAY.Length; j++)
                                {
                                    object A_TYPE = H_TYPE.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                    // Offset of element j: with Size 20 and Position 50, j=0 gives
                                    // 0, j=1 gives 70 and j=2 gives 90. Element fields then
                                    // advance the cursor by their own sizes.
                                    INDEX_POSITION = j * SEA.Size > 0 ? j * SEA.Size + SEA.Position : 0;
                                    TekrotCartTayarTypes(Line, A_TYPE.GetType(), A_TYPE);
                                    T_ARRAY.SetValue(A_TYPE, j);
                                }
                            }
                            else if (H_TYPE.IsPrimitive == true || H_TYPE == typeof(String))
                            {
                                // Fields after an array in the same object are read from the
                                // cursor value the last element left behind.
                                if (INDEX_POSITION > 0)
                                {
                                      Serializer.SetObjectDataByPosition(CHARS, H_TYPE, O, SEA, ref F_I[i], INDEX_POSITION);
                                      INDEX_POSITION += SEA.Size;
                                }
                                else
                                    Serializer.SetObjectData(CHARS, H_TYPE, O, SEA, ref F_I[i], 0);
                            }
                        }
                    }
                }
            }
            return O;
        }        
    }
    #endregion "Old Methods Dont use"
    #endregion OLD
}
