/*
 * Reads and writes one fixed-width record type, TecrotShitaOneInfo_4_3, either from a file on disk
 * or from a string, using a record type supplied by
 * DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne. GetTecrotShitaOne and WriteToTecrotShitaOne
 * hand parsing and formatting to GenericData, while GET_TECROT_SHITA_ONE and
 * WriteToTecrotShitaOne1 walk the record's fields by reflection themselves, driven by
 * StructElementAttribute sizes and positions. All file methods share the FILE_PATH field, which
 * each resolving call overwrites, so a path passed to one call stays in effect for later ones.
 * Both write methods first read the existing record and write only when none is found or it
 * compares greater than the new one. The reflection parser keeps its character offset in
 * INDEX_POSITION across its recursive calls.
 */
using IDAL;
using PRUtility;
using StructSerializer;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace FileReadWriterDAL
{
    public class TecrotShitaOne : ITecrotShitaOne
    {
        /// <summary>
        /// Starts as the configured file name or 1203.txt and is overwritten by path resolution in
        /// the read and write methods; the overwritten value is what the next call starts from.
        /// </summary>
        private string FILE_PATH;
        /// <summary>
        /// Base directory handed to Helper.GetfullPath; null when the WorkingDirectory setting is
        /// absent or reading it throws.
        /// </summary>
        private string WD;
        /// <summary>
        /// Shared character cursor for TecrotShitaOneTypes: at 0 or below, primitive fields go
        /// through Serializer.SetObjectData with offset 0; when positive, they are read at that
        /// offset and the cursor advances by the field size. It starts at -1 and
        /// GET_TECROT_SHITA_ONE puts it back to -1 after each line.
        /// </summary>
        public int INDEX_POSITION { get; set; }
        public TecrotShitaOne()
        {
            INDEX_POSITION = -1;
            try
            {
                // An empty or missing setting falls back to 1203.txt, as does any exception while
                // reading the configuration.
                FILE_PATH = (string.IsNullOrEmpty(ConfigurationManager.AppSettings["TecrotShitaOne"]) ? "1203.txt" : ConfigurationManager.AppSettings["TecrotShitaOne"]);
            }
            catch
            {
                FILE_PATH = "1203.txt";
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
        /// Returns the record parsed by GenericData.GET_OBJECT, or null when no path is left, the
        /// record type is unavailable or parsing yields nothing. With FP the path comes from
        /// GetFilePath; without it, FILE_PATH is replaced by what Helper.GetfullPath returns for it
        /// and WD, and that result is kept for later calls.
        /// </summary>
        public Model.TecrotShitaOneInfo_4_3 GetTecrotShitaOne(out string Err, string FP = null)
        {
            Err = "";
            if (FP != null)
            {
                try
                {
                    // An exception here clears FILE_PATH, so the check below turns it into the
                    // path-not-found error; FILE_PATH then stays null until another call sets it.
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    FILE_PATH = null;
                }

            }
            else
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            // Whatever header GET_OBJECT produced is replaced by this freshly constructed
            // HeaderInfo before the record is returned.
            var D = new Model.HeaderInfo();
            GenericData _GenData = new GenericData();
            Type H_TYPE = null;
            DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);
            if (string.IsNullOrEmpty(FILE_PATH) || H_TYPE == null)
                return null;
            var TSOINFO = _GenData.GET_OBJECT<Model.TecrotShitaOneInfo_4_3>(H_TYPE, FILE_PATH, out Err);
            if (TSOINFO != null && D != null)
            {
                TSOINFO.header = D;
                return TSOINFO;
            }
            return null;
        }

        /// <summary>
        /// Applies a caller-supplied path to FILE_PATH: a path whose attributes cannot be read is
        /// taken as is, as is an existing non-directory with a file name, while an existing
        /// directory is combined with the current file name. Example: FP = C:\data with FILE_PATH =
        /// 1203.txt gives C:\data\1203.txt. An empty FP, or a directory when FILE_PATH has no file
        /// name, leaves FILE_PATH unchanged; Err is always set to empty.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? _attr = null;
                try
                {
                    _attr = File.GetAttributes(FP);
                }
                catch
                {
                    _attr = null;
                }
                // && binds tighter than ||, so a null attribute result on its own is enough to use
                // FP directly.
                if (_attr == null || (_attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP)))
                {
                    FILE_PATH = FP;
                }
                else if ((_attr & FileAttributes.Directory) == FileAttributes.Directory && _attr != null && (!string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                {
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }

            }
        }

        /// <summary>
        /// Resolves the path as GetTecrotShitaOne does, reads the current record, and writes T_ONE
        /// through GenericData.WriteToGenericObject only when the condition below holds; otherwise
        /// it returns true without touching the file. Any exception, including one rethrown from
        /// GetFilePath, is logged and gives false.
        /// </summary>
        public bool WriteToTecrotShitaOne(Model.TecrotShitaOneInfo_4_3 T_ONE, string FP = null)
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
                    catch { throw; }

                }
                else
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }
                // Called without FP, so the already resolved FILE_PATH passes through
                // Helper.GetfullPath once more.
                var EXT = GetTecrotShitaOne(out Err);
                // Because the third operand is EXT == null on its own, the test comes down to
                // writing when there is no readable existing record, or when the existing record's
                // CompareTo against T_ONE is positive.
                if (EXT == null && Helper.IsFileNotExist(Err) || EXT == null && string.IsNullOrWhiteSpace(Err) ||EXT == null || EXT.CompareTo(T_ONE) > 0 )
                {
                    Type H_TYPE = null;
                    DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);
                    GenericData _GenData = new GenericData();
                    if (H_TYPE != null && !string.IsNullOrEmpty(FILE_PATH))
                        return _GenData.WriteToGenericObject(T_ONE, H_TYPE, FILE_PATH, "N");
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
        /// Parses a record from a string rather than a file, passing IS_TANDEM on to
        /// GenericData.GET_OBJECT_DATA. Blank input or a missing record type gives null; if parsing
        /// throws, the exception is logged and the still-unset TSOINFOIN (null) is returned.
        /// </summary>
        public Model.TecrotShitaOneInfo_4_3 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA))
                return null;
            var D = new Model.HeaderInfo();
            GenericData _GenData = new GenericData();
            Type H_TYPE = null;
            Model.TecrotShitaOneInfo_4_3 TSOINFOIN = null;
            DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);
            if (H_TYPE == null)
                return null;
            try
            {
                TSOINFOIN = _GenData.GET_OBJECT_DATA<Model.TecrotShitaOneInfo_4_3>(H_TYPE, DATA.ToCharArray(),IS_TANDEM);
                if (TSOINFOIN != null && D != null)
                {
                    TSOINFOIN.header = D;
                    return TSOINFOIN;
                }
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }
            return TSOINFOIN;
        }
        /// <summary>
        /// Formats D as a string through GenericData.GetFromoGenericObject with the N flag, the
        /// reverse direction of GetObject; null when the record type is unavailable, formatting
        /// yields null, or an exception is logged.
        /// </summary>
        public string GetDataFromObject(Model.TecrotShitaOneInfo_4_3 D)
        {
            try
            {
                Type H_TYPE = null;
                DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);
                GenericData _GenData = new GenericData();
                if (H_TYPE != null)
                {
                    var _DATAS = _GenData.GetFromoGenericObject(D, H_TYPE, "N");
                    if (_DATAS != null)
                    {
                        return _DATAS;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads through the reflection parser instead of GenericData: the header comes from
        /// Header.GetHeader and the body from GET_TECROT_SHITA_ONE, both on FILE_PATH as it
        /// currently stands without resolving it, and null is returned unless both succeed. Err
        /// carries whatever GetHeader reports.
        /// </summary>
        public Model.TecrotShitaOneInfo_4_3 GetTecrotShitaOne1(out string Err)
        {
            Err = "";
            Header H = new Header();
            var D = H.GetHeader(FILE_PATH, out Err);
            var TSOINFO = GET_TECROT_SHITA_ONE();
            if (TSOINFO != null && D != null)
            {
                TSOINFO.header = D;
                return TSOINFO;
            }
            return null;
        }

        /// <summary>
        /// Reflection-based counterpart of WriteToTecrotShitaOne with the same write condition: a
        /// null T_ONE gives false, a record that needs no write gives true, and otherwise the
        /// result is that of Helper.WriteDataToFiles, or false when nothing could be formatted.
        /// </summary>
        public bool WriteToTecrotShitaOne1(Model.TecrotShitaOneInfo_4_3 T_ONE)
        {
            string Err = "";
            if (T_ONE == null)
                return false;
            try
            {
                // This read also resolves FILE_PATH through Helper.GetfullPath, which is why the
                // empty check comes after it.
                var EXT = GetTecrotShitaOne(out Err);
                if (EXT == null || EXT.CompareTo(T_ONE) > 0)
                {
                    if (string.IsNullOrEmpty(FILE_PATH))
                        return false;
                    Type H_TYPE = null;
                    var ASSEMBLY = DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);

                    StringBuilder S_B = new StringBuilder();
                    if (H_TYPE != null && ASSEMBLY != null)
                    {
                        // Fields are emitted in the order GetFields returns them; calling GetValue
                        // on T_ONE requires H_TYPE's fields to be fields of T_ONE's type.
                        FieldInfo[] FIELDS = H_TYPE.GetFields();
                        foreach (FieldInfo F in FIELDS)
                        {
                            // The header field has its own formatter in Header; every other field
                            // goes through GetWriteTecrotShitaOneData.
                            if (F.Name == "header")
                            {
                                Header H = new Header();
                                H.GetWriteHeaderData(T_ONE.header, ref S_B);
                            }
                            else
                                GetWriteTecrotShitaOneData(T_ONE, F, ASSEMBLY, H_TYPE, ref S_B);
                        }
                        if (S_B != null && S_B.Length > 0)
                        {
                            return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), Serializer.encoding);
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
        /// Appends one field of T_ONE to S_B as fixed-width text sized by its
        /// StructElementAttribute. Strings and primitives are written directly; a LocalFloorsTSO[]
        /// is written floor by floor, each floor's attributed fields in GetFields order, with a
        /// Shekel_FloorTSO[] inside a floor expanded element by element. Other array types and
        /// non-primitive fields add nothing, and a field carrying several attributes is appended
        /// once per attribute.
        /// </summary>
        private void GetWriteTecrotShitaOneData(Model.TecrotShitaOneInfo_4_3 T_ONE, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            Type N_FIELD = Serializer.GetFieldType(NEXT_FIELD);
            object[] AH = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (AH != null)
            {

                foreach (Attribute a in AH)
                {
                    StructElementAttribute H = a as StructElementAttribute;
                    if (H == null)
                        continue;
                    if (N_FIELD == typeof(string) || N_FIELD.IsPrimitive)
                    {
                        // A null string value makes ToString throw; WriteToTecrotShitaOne1 catches
                        // that, logs it and returns false.
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(T_ONE).ToString(), H.Size, true, true));
                    }
                    else if (N_FIELD.IsArray)
                    {
                        Type C_TYPE = Serializer.GetFieldType(NEXT_FIELD);
                        if (C_TYPE == typeof(Model.LocalFloorsTSO[]))
                        {
                            // The count written is the array's actual length, while the reader
                            // sizes the array from no_entries, so the two must agree for the
                            // output to read back.
                            for (int i = 0; i < T_ONE.local_floorsTSO.Length; i++)
                            {
                                FieldInfo[] FL_FIELDS = T_ONE.local_floorsTSO[i].GetType().GetFields();
                                foreach (FieldInfo F_F in FL_FIELDS)
                                {
                                    Type N_F_FIELD = Serializer.GetFieldType(F_F);
                                    object[] FL_AH = F_F.GetCustomAttributes(typeof(StructElementAttribute), false);
                                    if (FL_AH != null && FL_AH.Length > 0)
                                    {
                                        foreach (Attribute F_A in FL_AH)
                                        {
                                            StructElementAttribute C_H = F_A as StructElementAttribute;
                                            if (C_H == null) continue;
                                            // Inside a floor, array fields other than
                                            // Shekel_FloorTSO[] are skipped.
                                            if (N_F_FIELD.IsArray)
                                            {
                                                if (N_F_FIELD == typeof(Model.Shekel_FloorTSO[]))
                                                {
                                                    for (int s = 0; s < T_ONE.local_floorsTSO[i].shekel_floorTSO.Length; s++)
                                                    {
                                                        FieldInfo[] SH_FLO_FIELDS = T_ONE.local_floorsTSO[i].shekel_floorTSO[s].GetType().GetFields();
                                                        foreach (FieldInfo S_F_F in SH_FLO_FIELDS)
                                                        {
                                                            object[] SH_FL_AH = S_F_F.GetCustomAttributes(typeof(StructElementAttribute), false);
                                                            if (SH_FL_AH != null && SH_FL_AH.Length > 0)
                                                            {
                                                                foreach (Attribute S_F_A in SH_FL_AH)
                                                                {
                                                                    StructElementAttribute S_C_H = S_F_A as StructElementAttribute;
                                                                    if (S_C_H == null) continue;
                                                                    S_B.Append(Helper.GetFormatData(S_F_F.GetValue(T_ONE.local_floorsTSO[i].shekel_floorTSO[s]).ToString(), S_C_H.Size, true, true));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                S_B.Append(Helper.GetFormatData(F_F.GetValue(T_ONE.local_floorsTSO[i]).ToString(), C_H.Size, true, true));
                                            }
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
        /// Parses every non-blank line of FILE_PATH into a new record with TecrotShitaOneTypes and
        /// returns the one from the last line; earlier results are discarded. A file with no such
        /// lines, or an exception (logged), gives null.
        /// </summary>
        public Model.TecrotShitaOneInfo_4_3 GET_TECROT_SHITA_ONE()
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
            Type H_TYPE = null;
            var ASSEMBLY = DALFactory.DataAccess.GetAssemblyTypeTecrotShitaOne(ref H_TYPE);

            object RET = null;
            if (ASSEMBLY != null && H_TYPE != null)
                try
                {
                    var LINES = File.ReadAllLines(FILE_PATH).Where(line => !string.IsNullOrWhiteSpace(line));
                    foreach (var LINE in LINES)
                    {
                        RET = TecrotShitaOneTypes(LINE, H_TYPE);
                        // The cursor must be back at -1 before the next line starts; this reset
                        // runs only after a line parses without throwing.
                        INDEX_POSITION = -1;
                    }
                    return (Model.TecrotShitaOneInfo_4_3)RET;
                }
                catch (Exception ex)
                {
                    Helper.WriteLog(ex.Message);
                }
            return null;
        }

        /// <summary>
        /// Fills O, created when null, from one fixed-width line by walking T's fields and
        /// recursing into array elements with the element as O. Each step reads or moves
        /// INDEX_POSITION, so T's field order matters: no_entries must be filled before the local
        /// floors are sized. Fields named header, fields without StructElementAttribute and types
        /// other than strings, primitives and the two known arrays keep their defaults; an empty
        /// line or unusable T returns O untouched.
        /// </summary>
        private object TecrotShitaOneTypes(string Line, Type T, object O = null)
        {
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] FIELDS = T.GetFields();
                char[] Chars = Line.ToCharArray();
                Type FIELD_T = null;
                if (O == null)
                {
                    O = Activator.CreateInstance(T);
                }
                for (int i = 0; i < FIELDS.Length; i++)
                {
                    if (FIELDS[i].Name == "header")
                        continue;
                    if (FIELDS[i].MemberType == MemberTypes.Field)
                    {
                        FIELD_T = Serializer.GetFieldType(FIELDS[i]);

                        object[] ATTRIBUTES = FIELDS[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                        if (ATTRIBUTES != null && ATTRIBUTES.Length > 0)
                        {
                            StructElementAttribute SElement = null;

                            // SElement ends up as the last attribute found; the continue has no
                            // further effect.
                            foreach (Attribute A in ATTRIBUTES)
                            {
                                SElement = A as StructElementAttribute;
                                if (SElement == null) continue;
                            }

                            if (FIELD_T.IsArray)
                            {
                                // Local floors are read only while parsing a
                                // TecrotShitaOneInfo_4_3 itself, with the count taken from
                                // no_entries as already filled.
                                if (FIELD_T == typeof(Model.LocalFloorsTSO[]) && O != null && O.GetType() == typeof(Model.TecrotShitaOneInfo_4_3))
                                {
                                    // Number of local floors is taken from the record's entry count.
                                    Array VALUE_ARRAY = Array.CreateInstance(FIELD_T.GetElementType(), Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));
                                    FIELDS[i].SetValue(O, VALUE_ARRAY);
                                    for (int ai = 0; ai < VALUE_ARRAY.Length; ai++)
                                    {
                                        object CLASS_VALUE = FIELD_T.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                        // Floor 0 sets the cursor to 0, so its primitive fields go
                                        // through SetObjectData with offset 0; floor ai > 0 starts
                                        // at ai × Size + Position. Example: Size 40 and Position
                                        // 100 give 0, 140 and 180 for floors 0, 1 and 2. A Size of
                                        // 0 keeps every floor at 0.
                                        INDEX_POSITION = (ai * SElement.Size) > 0 ? (ai * SElement.Size + SElement.Position) : 0;

                                        TecrotShitaOneTypes(Line, CLASS_VALUE.GetType(), CLASS_VALUE);
                                        VALUE_ARRAY.SetValue(CLASS_VALUE, ai);
                                    }
                                }
                                else if (FIELD_T == typeof(Model.Shekel_FloorTSO[]) && O != null && O.GetType() == typeof(Model.LocalFloorsTSO))
                                {
                                    //Shekel FLoor Data...
                                    Array VALUE_ARRAY = Array.CreateInstance(FIELD_T.GetElementType(), SElement.Occurs);
                                    FIELDS[i].SetValue(O, VALUE_ARRAY);
                                    // Shekel floors are read only inside a LocalFloorsTSO, and
                                    // their count comes from Occurs rather than from the data;
                                    // FIELD_SIZE is used only when the cursor is 0 below.
                                    var FIELD_SIZE = Serializer.GetSizeOfArrayEntity(SElement.Occurs, SElement.Size);
                                    for (int ai = 0; ai < VALUE_ARRAY.Length; ai++)
                                    {
                                        object CLASS_VALUE = FIELD_T.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                        // The cursor is placed only when it is 0: element ai then
                                        // starts at ai × FIELD_SIZE + Position, and each primitive
                                        // read advances it, so later elements and later floors
                                        // continue from the running offset. Example: Position 50
                                        // with two shekel fields of sizes 3 and 5 reads element 0
                                        // at 50 and 53, and element 1 starts at 58. With Position
                                        // 0, element 0 stays on the offset-0 path and element 1
                                        // starts at FIELD_SIZE.
                                        INDEX_POSITION = INDEX_POSITION == 0 ? (INDEX_POSITION + ai * FIELD_SIZE + SElement.Position) : INDEX_POSITION;

                                        TecrotShitaOneTypes(Line, CLASS_VALUE.GetType(), CLASS_VALUE);
                                        VALUE_ARRAY.SetValue(CLASS_VALUE, ai);
                                    }
                                }
                            }
                            else if (FIELD_T.IsPrimitive || FIELD_T == typeof(string))
                            {
                                // A positive cursor means reading at that offset and advancing by
                                // the field's Size; otherwise SetObjectData is used with offset 0
                                // and the cursor does not move.
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(Chars, FIELD_T, O, SElement, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += SElement.Size;
                                }
                                else
                                    Serializer.SetObjectData(Chars, FIELD_T, O, SElement, ref FIELDS[i], 0);
                            }
                        }
                    }
                }
            }
            // O is returned even when nothing was filled, and is null when it was passed as null
            // and the line was empty or T unusable.
            return O;
        }
    }
}
