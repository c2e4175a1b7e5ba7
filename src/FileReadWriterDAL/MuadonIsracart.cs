/*
 * Reads and writes one fixed-width MuadonIsracartInfo_3_6_1 record in a text file. The file name
 * comes from the "MuadonIsracart" app setting, or "1101.txt" if that is empty, and is resolved
 * against the "WorkingDirectory" setting. GetMuadonIsracart and WriteMuadonIsracart hand parsing
 * and formatting to GenericData, using the type that DataAccess.GetAssemblyTypeMuadonIsracart
 * supplies. GetMuadonIsracart1 and WriteMuadonIsracart1 walk that type's public fields themselves,
 * using each StructElementAttribute size to cut or build the line. GetObject and GetDataFromObject
 * convert between a string and the record without touching the file. FILE_PATH is shared state
 * that Get and Write calls rewrite, so each call starts from whatever path the previous call left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using StructSerializer;
using PRUtility;
using Model;
using System.Reflection;
using System.Configuration;
using IDAL;
using DALFactory;
using System.Text;

namespace FileReadWriterDAL
{
    public class MuadonIsracart : IMuadonIsracart_3_6_1
    {
        /// <summary>
        /// FILE_PATH starts as the configured file name and is replaced by GetFilePath or
        /// Helper.GetfullPath on Get and Write calls, so the change persists for later calls on
        /// this instance. WD is the working-directory setting and may be null.
        /// </summary>
        private string FILE_PATH, WD;

        public MuadonIsracart()
        {
            try
            {
                // An empty or missing setting falls back to "1101.txt"; the catch gives the same
                // default if reading the configuration throws.
                FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings["MuadonIsracart"]) == true ? "1101.txt" : ConfigurationManager.AppSettings["MuadonIsracart"];

            }
            catch
            {
                FILE_PATH = "1101.txt";
            }
            try
            {
                // WD is passed unchanged to Helper.GetfullPath, so a missing setting reaches it as
                // null.
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
        }

        /// <summary>
        /// Returns the parsed record with a newly built, empty HeaderInfo attached, or null. When
        /// FP is given, it goes through GetFilePath; otherwise the stored FILE_PATH is combined
        /// with WD. Err ends with the last message set, by path resolution, this method or
        /// GenericData.GET_OBJECT.
        /// </summary>
        public MuadonIsracartInfo_3_6_1 GetMuadonIsracart(out string Err, string FP = null)
        {
            Err = "";
            // נשתמש בו אם ייתקבל, אבל אחרת נשתמש במשתנה הגלובאלי בתחילת המופע
            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    // Clearing the path makes the check below return the path error; later calls
                    // on this instance then start from a null FILE_PATH.
                    FILE_PATH = null;
                }
            }
            else
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);

            // אם המשתנה לא מאותחל נקבל שגיאה
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                // This message replaces any text GetFilePath put in Err.
                Err = "ERROR: Path to File not found...";
                return null;
            }

            // אתחול המודל של הנתונים
            HeaderInfo header = new HeaderInfo();

            //Generic Data Object
            GenericData g = new GenericData();

            // H_TYPE stays null if DataAccess finds no type, and the test below then returns null
            // with Err still empty.
            Type H_TYPE = null;

            // initilaize the Type data
            DataAccess.GetAssemblyTypeMuadonIsracart(ref H_TYPE);

            // odd place to test if to proceed
            if (String.IsNullOrEmpty(FILE_PATH) || H_TYPE == null)
                return null;

            // GET_OBJECT parses the file at FILE_PATH into the record, using H_TYPE as the layout,
            // and its Err replaces the earlier value.
            MuadonIsracartInfo_3_6_1 mIsracart = g.GET_OBJECT<MuadonIsracartInfo_3_6_1>(H_TYPE, FILE_PATH, out Err);

            // אתחול  מודל הכותרת
            if (mIsracart != null && header != null)
            {
                // The header attached is the fresh, empty HeaderInfo, not one read from the file;
                // because header is never null here, the result depends only on mIsracart.
                mIsracart.header = header;
                return mIsracart;
            }
            return null;
        }

        /// <summary>
        /// Decides how FP changes FILE_PATH. If FP does not exist, or is an existing non-directory
        /// with a file-name part, FP is used as given. If FP is an existing directory and FILE_PATH
        /// has a file name, that name is joined to it: FP "D:\in" with FILE_PATH "work\1101.txt"
        /// gives "D:\in\1101.txt". An empty FP, or a directory when FILE_PATH has no file name,
        /// leaves FILE_PATH unchanged. Err is always left empty.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!String.IsNullOrEmpty(FP))
            {
                FileAttributes? attr = null;
                try
                {
                    // GetAttributes throws for a path that does not exist; catching it lets a
                    // not-yet-created file count as a plain file path.
                    attr = File.GetAttributes(FP);
                }
                catch
                {
                    attr = null;
                }

                if (attr == null ||
                    ((((FileAttributes)attr & FileAttributes.Directory) != FileAttributes.Directory) &&
                    !String.IsNullOrEmpty(Path.GetFileName(FP)))
                   )
                {
                    FILE_PATH = FP;
                }
                else
                    if (((FileAttributes)attr & FileAttributes.Directory) == FileAttributes.Directory && (!String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                {
                    // FP contain Only Directory path so we have to combine the file Path From the global Variable
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }
            }
        }

        /// <summary>
        /// Resolves the path as the reader does, then reads the current record. It writes through
        /// GenericData.WriteToGenericObject with "N" when nothing could be read or when
        /// existing.CompareTo(new) is positive. Otherwise it returns true without writing. Any
        /// exception is logged and gives false.
        /// </summary>
        public bool WriteMuadonIsracart(MuadonIsracartInfo_3_6_1 m_isracart, string FP = null)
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
                        // The rethrow reaches the outer catch, so a path failure is logged and
                        // returns false.
                        throw;
                    }
                }
                else
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);

                if (String.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // No FP is passed, so the reader resolves the already-updated FILE_PATH against WD
                // once more and reads from that.
                MuadonIsracartInfo_3_6_1 m_header = GetMuadonIsracart(out Err);

                // if not empty file or header CompareTo data incoming
                if ((m_header == null && Helper.IsFileNotExist(Err)) || (m_header == null && String.IsNullOrWhiteSpace(Err)) || (m_header == null || m_header.CompareTo(m_isracart) > 0))
                {
                    Type H_TYPE = null;
                    // initilaize the Type data
                    DataAccess.GetAssemblyTypeMuadonIsracart(ref H_TYPE);

                    //Generic Data Object
                    GenericData g = new GenericData();

                    if (H_TYPE != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        return g.WriteToGenericObject(m_isracart, H_TYPE, FILE_PATH, "N");
                    }
                    return false;
                }

            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return false;
            }

            // Reached when the stored record compares zero or less with the new one: nothing is
            // written and success is reported.
            return true;
        }

        /// <summary>
        /// Parses DATA, not the file, through GET_OBJECT_DATA and passes IS_TANDEM through
        /// unchanged. Blank input or a missing type gives null. If parsing throws, the error is
        /// logged and mlc_info is still null, because the assignment never finished.
        /// </summary>
        public MuadonIsracartInfo_3_6_1 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (String.IsNullOrWhiteSpace(DATA))
                return null;

            HeaderInfo header = new HeaderInfo();
            GenericData g = new GenericData();
            Type H_TYPE = null;
            MuadonIsracartInfo_3_6_1 mlc_info = null;

            // initilaize the Type data
            DataAccess.GetAssemblyTypeMuadonIsracart(ref H_TYPE);

            if (H_TYPE == null)
                return null;
            try
            {
                mlc_info = g.GET_OBJECT_DATA<MuadonIsracartInfo_3_6_1>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);
            }
            catch(Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return mlc_info;
            }

            // אתחול  מודל הכותרת
            if (mlc_info != null && header != null)
            {
                mlc_info.header = header;
                return mlc_info;
            }
            return null;
        }

        /// <summary>
        /// The reverse of GetObject: it formats the record into its fixed-width string with "N". A
        /// missing type, or an exception, which is logged, gives null.
        /// </summary>
        public string GetDataFromObject(MuadonIsracartInfo_3_6_1 d)
        {
            try
            {
                Type t = null;
                DataAccess.GetAssemblyTypeMuadonIsracart(ref t);
                GenericData genData = new GenericData();
                if (t != null)
                {
                    return genData.GetFromoGenericObject<MuadonIsracartInfo_3_6_1>(d, t, "N");
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return null;
            }
        }      

        /// <summary>
        /// Uses FILE_PATH exactly as stored, with no FP or WD resolution. The header comes from
        /// Header.GetHeader, which sets Err, and the body from GET_M_ISRACART; both must be
        /// non-null for a result.
        /// </summary>
        public MuadonIsracartInfo_3_6_1 GetMuadonIsracart1(out string Err)
        {
            Err = "";

            // אתחול  מודל הכותרת
            Header hd = new Header();
            HeaderInfo hder = hd.GetHeader(FILE_PATH, out Err);

            MuadonIsracartInfo_3_6_1 mIsracart = GET_M_ISRACART();

            if (mIsracart != null && hder != null)
            {
                mIsracart.header = hder;
                return mIsracart;
            }
            return null;
        }

        /// <summary>
        /// Builds the output line by hand instead of through GenericData. It uses the same compare
        /// rule as WriteMuadonIsracart: write when nothing is read or CompareTo is positive. It
        /// returns false for null input, an empty path, a missing type or assembly, empty output or
        /// an exception, and true when no write is needed.
        /// </summary>
        public bool WriteMuadonIsracart1(MuadonIsracartInfo_3_6_1 m_isracart)
        {
            string Err = "";
            if (m_isracart == null)
                return false;

            try
            {
                MuadonIsracartInfo_3_6_1 m_header = GetMuadonIsracart(out Err);

                if (m_header == null || m_header.CompareTo(m_isracart) > 0)
                {
                    if (String.IsNullOrEmpty(FILE_PATH))
                        return false;

                    Type H_TYPE = null;
                    Assembly H_ASS = DataAccess.GetAssemblyTypeMuadonIsracart(ref H_TYPE);
                    StringBuilder sbWrite = new StringBuilder();
                    if (H_TYPE != null && H_ASS != null)
                    {
                        // Columns are written in the order GetFields returns the fields, and the
                        // "header" field is formatted by Header.
                        FieldInfo[] members = H_TYPE.GetFields();
                        foreach (FieldInfo NEXT_FIELD in members)
                        {
                            if (NEXT_FIELD.Name == "header")
                            {
                                Header hdr = new Header();
                                hdr.GetWriteHeaderData(m_isracart.header, ref sbWrite);
                            }
                            else
                            {
                                GetWriteMuadonIsracarData(m_isracart, NEXT_FIELD, H_ASS, H_TYPE, ref sbWrite);
                            }
                        }
                        if (sbWrite != null && sbWrite.Length > 0)
                        {
                            // The whole line is handed to Helper.WriteDataToFiles with the
                            // serializer's encoding.
                            return Helper.WriteDataToFiles(FILE_PATH, sbWrite.ToString(), Serializer.encoding);
                        }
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
        /// Appends one field's text to S_B. Strings and primitives are formatted to atr.Size by
        /// Helper.GetFormatData. A field of type M_ISRACART[] appends each element's attributed
        /// fields in turn, element after element, each at its own size. Fields of any other type
        /// add nothing. A null value throws at ToString, and the caller's catch turns that into
        /// false.
        /// </summary>
        private void GetWriteMuadonIsracarData(MuadonIsracartInfo_3_6_1 m_isracart, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            Type T_TYPE = Serializer.GetFieldType(NEXT_FIELD);

            object[] objArr = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (objArr != null)
            {
                foreach (Attribute attr in objArr)
                {
                    StructElementAttribute atr = attr as StructElementAttribute;
                    if (atr == null)
                        continue;

                    if (T_TYPE == typeof(string) || T_TYPE.IsPrimitive)
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(m_isracart).ToString(), atr.Size, true, true));
                    }
                    else if (T_TYPE.IsArray)
                    {
                        // initiate the right Type with casting Array;
                        Type Iarr = Serializer.GetFieldType(NEXT_FIELD);
                        if (Iarr == typeof(M_ISRACART[]))
                        {
                            // This loop reads m_isracart.ARR_M_ISRACART directly, so the branch
                            // serves only that field, whatever NEXT_FIELD is.
                            for (int i = 0; i < m_isracart.ARR_M_ISRACART.Length; i++)
                            {
                                FieldInfo[] FI = m_isracart.ARR_M_ISRACART[i].GetType().GetFields();
                                foreach (FieldInfo NEXT_SYMBL in FI)
                                {

                                    object[] ATTR_SMBL = NEXT_SYMBL.GetCustomAttributes(typeof(StructElementAttribute), false);

                                    if (ATTR_SMBL != null && ATTR_SMBL.Length > 0)
                                    {
                                        foreach (Attribute atr_SMBL in ATTR_SMBL)
                                        {
                                            StructElementAttribute tr_s = atr_SMBL as StructElementAttribute;
                                            if (tr_s == null)
                                                continue;

                                            S_B.Append(Helper.GetFormatData(NEXT_SYMBL.GetValue(m_isracart.ARR_M_ISRACART[i]).ToString(), tr_s.Size, true, true));

                                       }
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
        }


        /// <summary>
        /// Reads the non-blank lines of FILE_PATH with ReadAllLines' default encoding and parses
        /// each one into a new object; only the last line's result is returned. An empty file gives
        /// a null cast, so null. A type mismatch or read failure is logged and also gives null.
        /// </summary>
        public MuadonIsracartInfo_3_6_1 GET_M_ISRACART()
        {
            if (String.IsNullOrEmpty(FILE_PATH))
                return null;

            Type H_TYPE = null;
            Assembly H_ASS = DataAccess.GetAssemblyTypeMuadonIsracart(ref H_TYPE);
            object retval = null;
            if (H_ASS != null && H_TYPE != null)
            {
                try
                {
                    IEnumerable<string> lines = File.ReadAllLines(FILE_PATH).Where(line => !String.IsNullOrWhiteSpace(line));

                    foreach (string Line in lines)
                    {
                        retval = GetMuadonIsracartTypes(Line, H_TYPE);
                    }
                    return (MuadonIsracartInfo_3_6_1)retval;
                }
                catch (Exception ex)
                {
                    Helper.WriteLog(ex.Message);
                }

            }
            return null;
        }

        //Get The record into the Type object passed

        private object GetMuadonIsracartTypes(string Line, Type T, object O = null, int INDEX_POSITION = 0)
        {
            // Fills O, creating an instance of T if none is given, from the fields of one line,
            // skipping "header". On the top-level record, an array field is sized from the value
            // already parsed into No_entries, so that field must come earlier in field order. Each
            // element is built with its parameterless constructor and parsed recursively from the
            // same line at offset y * atr.Size: with Size 20, elements 0, 1 and 2 start at 0, 20
            // and 40. Arrays on nested types are not filled.
            if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] members = T.GetFields();
                char[] chars = Line.ToCharArray();

                Type FIELD_TYPE = null;
                if (O == null)
                    O = Activator.CreateInstance(T);

                for (int i = 0; i < members.Length; i++)
                {
                    if (members[i].Name == "header")
                        continue;

                    if (members[i].MemberType != MemberTypes.Field)
                        continue;

                    FIELD_TYPE = Serializer.GetFieldType(members[i]);

                    object[] objArr = members[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                    if (objArr != null && objArr.Length > 0)
                    {
                        StructElementAttribute atr = null;
                        // After this loop, atr holds the last attribute found, and that one
                        // supplies the size and layout below.
                        foreach (Attribute attr in objArr)
                        {
                            atr = attr as StructElementAttribute;
                            if (atr == null)
                                continue;
                        }
                        if (FIELD_TYPE.IsArray)
                        {
                            if (O != null)
                            {
                                if (O.GetType() == typeof(MuadonIsracartInfo_3_6_1))
                                {
                                    // initiate the right Array;
                                    Array Iarr = Array.CreateInstance(FIELD_TYPE.GetElementType(), Convert.ToInt32(O.GetType().GetField("No_entries").GetValue(O)));
                                    members[i].SetValue(O, Iarr);
                                    for (int y = 0; y < Iarr.Length; y++)
                                    {
                                        object LINE_1 = FIELD_TYPE.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                        INDEX_POSITION = y * atr.Size;
                                        GetMuadonIsracartTypes(Line, LINE_1.GetType(), LINE_1, INDEX_POSITION);
                                        Iarr.SetValue(LINE_1, y);
                                    }
                                }
                            }
                        }
                        else if (FIELD_TYPE.IsPrimitive || FIELD_TYPE == typeof(string))
                        {
                            // Both branches pass the same value, because INDEX_POSITION is 0
                            // whenever the else runs.
                            if (INDEX_POSITION > 0)
                            {
                                Serializer.SetObjectData(chars, FIELD_TYPE, O, atr, ref members[i], INDEX_POSITION);
                            }
                            else
                                Serializer.SetObjectData(chars, FIELD_TYPE, O, atr, ref members[i], 0);
                        }
                    }
                }
            }
            // Returns O, which is the new instance when none was passed in; it comes back unfilled
            // if the line is empty or T is not a class.
            return O;
        }
    
    }
}
