/*
 * Reads and writes a fixed-width text record, TecrotCartPLInfo_4_1, that holds a count of floor
 * definitions, each with a nested array of Shekel_Floor entries. GetTecrotCartPL and
 * WriteToTecrotCartPL resolve the shared FILE_PATH and leave the layout to GenericData. The
 * methods ending in 1, together with GET_TECROT_CART, build and parse the text themselves by
 * reflecting over fields tagged with StructElementAttribute. Parsing is recursive and threads the
 * current column through INDEX_POSITION, so nested calls depend on field order. Writes are
 * skipped, and success is reported, when the stored record compares less than or equal to the new
 * one.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Model;
using IDAL;
using System.Text;
using System.Reflection;

namespace FileReadWriterDAL
{
    public class TecrotCartPL : ITecrotCartPL
    {
        /// <summary>
        /// Target file, from the TekrotCartPL setting or 1201.txt. Each call's path resolution
        /// replaces it, and later calls reuse it.
        /// </summary>
        string FILE_PATH;
        string WD;
        /// <summary>
        /// Column cursor for parsing one line. A value above zero makes scalar fields read at that
        /// column and advance it by their size; zero or less sends them through SetObjectData
        /// instead.
        /// </summary>
        public int INDEX_POSITION { get; set; }

        public TecrotCartPL()
        {
            INDEX_POSITION = -1;
            try
            {
                FILE_PATH = string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["TekrotCartPL"]) ? "1201.txt" : System.Configuration.ConfigurationManager.AppSettings["TekrotCartPL"];
            }
            catch { FILE_PATH = "1201.txt"; }

            try
            {
                WD = System.Configuration.ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch { WD = null; }
        }

        /// <summary>
        /// Loads the record through GenericData from FP, or from FILE_PATH expanded against WD. The
        /// header is always a fresh empty HeaderInfo, not one read from the file. Returns null with
        /// Err set when no path results.
        /// </summary>
        public Model.TecrotCartPLInfo_4_1 GetTecrotCartPL(out string Err, string FP = null)
        {
            Err = "";
            // An empty but non-null FP leaves FILE_PATH as it was, because GetFilePath ignores
            // empty input and this branch skips the WD expansion.
            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    // Clearing the path makes the check below report a missing path instead of
                    // reading the previous one.
                    FILE_PATH = null;
                }
            }
            else
                FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            Model.HeaderInfo header = new Model.HeaderInfo();
            GenericData gData = new GenericData();
            System.Type type = null;

            DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
            if (string.IsNullOrEmpty(FILE_PATH) || type == null) return null;

            Model.TecrotCartPLInfo_4_1 t_cart = gData.GET_OBJECT<Model.TecrotCartPLInfo_4_1>(type, FILE_PATH, out Err);
            if (t_cart != null && header!=null)
            {
                t_cart.header = header;
                return t_cart;
            }
            else return null;
        }

        /// <summary>
        /// Works like the start reader's version except for directories: an existing directory
        /// keeps the current file name. For example, FP D:\in with FILE_PATH 1201.txt gives
        /// D:\in\1201.txt. If FILE_PATH has no file name, the path is left unchanged.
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
                catch { attr = null; }
                if (attr == null || ((attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                    {
                        FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                    }
            }
        }

        /// <summary>
        /// Saves t_cart through GenericData when no record could be read from the resolved path, or
        /// when the stored one compares greater. A stored record that compares less or equal
        /// returns true without writing. Errors, including an unresolved path, are logged and
        /// return false.
        /// </summary>
        public bool WriteToTecrotCartPL(Model.TecrotCartPLInfo_4_1 t_cart, string FP = null)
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
                    FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
                }
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    // Thrown so the outer catch logs it and the method returns false.
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                Model.TecrotCartPLInfo_4_1 old_t_cart;
                // Passing null makes the read use the FILE_PATH just set, expanded against WD,
                // rather than FP itself.
                old_t_cart = GetTecrotCartPL(out Err, null);
                // Any failed read lets the write go ahead, whatever the error text says. A
                // successful read allows it only when the stored record compares greater than
                // t_cart.
                if (old_t_cart == null && PRUtility.Helper.IsFileNotExist(Err)
                    || old_t_cart == null && string.IsNullOrWhiteSpace(Err)
                    || old_t_cart == null || old_t_cart.CompareTo(t_cart) > 0)
                {
                    System.Type type = null;
                    
                    DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
                    GenericData gData = new GenericData();
                    if (type != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return gData.WriteToGenericObject<Model.TecrotCartPLInfo_4_1>(t_cart, type, FILE_PATH, "N");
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
        /// Parses a record from text already in memory and passes IS_TANDEM straight to
        /// GenericData. As with file reads, the header is a new empty HeaderInfo.
        /// </summary>
        public Model.TecrotCartPLInfo_4_1 GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (string.IsNullOrWhiteSpace(DATA))
                return null;
            else
            {

                Model.HeaderInfo header = new Model.HeaderInfo();
                GenericData gData = new GenericData();
                System.Type type = null;
                Model.TecrotCartPLInfo_4_1 t_cart = null;
                DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
                if (type == null) 
                    return null;
                try
                {
                    t_cart = gData.GET_OBJECT_DATA<Model.TecrotCartPLInfo_4_1>(type, DATA.ToCharArray(), IS_TANDEM);
                    if (t_cart != null && header != null)
                    {
                        t_cart.header = header;
                        return t_cart;
                    }
                    else
                        return null;
                }
                catch (Exception ex)
                {
                    PRUtility.Helper.WriteLog(ex.Message);
                }
                // Reached only after an exception, returning t_cart, which is still null if
                // GET_OBJECT_DATA threw.
                return t_cart;
            }
        }

        /// <summary>
        /// Formats the record to text with GenericData. Returns null when no type is registered or
        /// formatting throws.
        /// </summary>
        public string GetDataFromObject(Model.TecrotCartPLInfo_4_1 d)
        {
            try
            {
                System.Type type = null;
                DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
                GenericData gData = new GenericData();
                if (type != null)
                {
                    return gData.GetFromoGenericObject<Model.TecrotCartPLInfo_4_1>(d, type, "N");
                }
                else return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reader that does not resolve FILE_PATH. It reads the header from the current path with
        /// Header.GetHeader and the body with GET_TECROT_CART, and returns null unless both
        /// succeed.
        /// </summary>
        public Model.TecrotCartPLInfo_4_1 GetTecrotCartPL1()
        {
            string Err = "";
            Header reader = new Header();
            Model.HeaderInfo header = reader.GetHeader(FILE_PATH, out Err);

            Model.TecrotCartPLInfo_4_1 t_cart = GET_TECROT_CART();

            if (t_cart != null && header != null)
            {
                t_cart.header = header;
                return t_cart;
            }
            else return null;
        }

        /// <summary>
        /// Writer that builds the fixed-width text itself. The same compare rule as
        /// WriteToTecrotCartPL decides whether to write, and the text goes to the FILE_PATH left by
        /// the preceding read.
        /// </summary>
        public bool WriteToTecrotCartPL1(Model.TecrotCartPLInfo_4_1 t_cart)
        {
            string Err = "";
            if (t_cart == null)
                return false;

            try
            {
                Model.TecrotCartPLInfo_4_1 old_t_cart;
                old_t_cart = GetTecrotCartPL(out Err, null);
                if (old_t_cart == null || old_t_cart.CompareTo(t_cart) > 0)
                {
                    if (string.IsNullOrEmpty(FILE_PATH))
                        return false;

                    System.Type type = null;
                    System.Reflection.Assembly ass = DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
                    StringBuilder S_B = new StringBuilder();
                    if (type != null && ass != null)
                    {
                        // Fields are emitted in the order reflection returns them, which sets the
                        // output column order. The header is formatted by Header and every other
                        // field by GetWriteTecrotCartPLData.
                        FieldInfo[] fields = type.GetFields();
                        foreach (FieldInfo fi in fields)
                        {
                            if (fi.Name == "header")
                            {
                                Header head = new Header();
                                head.GetWriteHeaderData(t_cart.header, ref S_B);
                            }
                            else
                            {
                                GetWriteTecrotCartPLData(t_cart, fi, ass, type, ref S_B);
                            }
                        }
                        // Nothing is written when no field produced text.
                        if (S_B != null && S_B.Length > 0)
                        {
                            return PRUtility.Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), StructSerializer.Serializer.encoding);
                        }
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
        /// Appends the text for one field of the record. A string or primitive field is formatted
        /// to its attribute Size by GetFormatData. A Floor_Defs array is written entry by entry,
        /// each entry's attributed fields in reflection order, with a Shekel_Floor array expanded
        /// into its elements' fields. Array fields of any other element type add nothing.
        /// </summary>
        private void GetWriteTecrotCartPLData(Model.TecrotCartPLInfo_4_1 m_cal, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            Type type = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);
            object[] attrs = NEXT_FIELD.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
            if (attrs != null)
            {
                foreach (Attribute attr in attrs)
                {
                    StructSerializer.StructElementAttribute structE = attr as StructSerializer.StructElementAttribute;
                    if (structE == null)
                        continue;
                    if (type == typeof(string) || type.IsPrimitive)
                    {
                        S_B.Append(PRUtility.Helper.GetFormatData(NEXT_FIELD.GetValue(m_cal).ToString(), structE.Size, true, true));
                    }
                    else if (type.IsArray)
                    {
                        Type classType = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);
                        // The loop walks m_cal.floor_defs directly, so the array's length, not
                        // no_entries, sets how many entries are written.
                        if (classType == typeof(Model.Floor_Defs[]))
                        {
                            for (int i = 0; i < m_cal.floor_defs.Length; i++)
                            {
                                FieldInfo[] Classfields = m_cal.floor_defs[i].GetType().GetFields();
                                foreach (FieldInfo cfi in Classfields)
                                {
                                    Type ctype = StructSerializer.Serializer.GetFieldType(cfi);
                                    object[] cattrs = cfi.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
                                    if (cattrs != null && cattrs.Length > 0)
                                    {
                                        foreach (Attribute cattr in cattrs)
                                        {
                                            StructSerializer.StructElementAttribute cstructE = cattr as StructSerializer.StructElementAttribute;
                                            if (cstructE == null)
                                                continue;
                                            if (ctype.IsArray)
                                            {
                                                // Nested arrays of other element types are skipped.
                                                if (ctype == typeof(Model.Shekel_Floor[]))
                                                {
                                                    for (int j = 0; j < m_cal.floor_defs[i].shekel_floor.Length; j++)
                                                    {
                                                        FieldInfo[] fields = m_cal.floor_defs[i].shekel_floor[j].GetType().GetFields();
                                                        foreach (FieldInfo fi in fields)
                                                        {
                                                            object[] attrs1 = fi.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
                                                            if (attrs1 != null && attrs1.Length > 0)
                                                            {
                                                                foreach (Attribute attr1 in attrs1)
                                                                {
                                                                    StructSerializer.StructElementAttribute strSize1 = attr1 as StructSerializer.StructElementAttribute;
                                                                    if (strSize1 == null)
                                                                        continue;
                                                                    // Each Shekel_Floor field is written at its own
                                                                    // attribute Size, one after another within the
                                                                    // element.
                                                                    S_B.Append(PRUtility.Helper.GetFormatData(fi.GetValue(m_cal.floor_defs[i].shekel_floor[j]).ToString(), strSize1.Size, true, true));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                S_B.Append(PRUtility.Helper.GetFormatData(cfi.GetValue(m_cal.floor_defs[i]).ToString(), cstructE.Size, true, true));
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
        /// Reads the file and skips blank lines. Each remaining line is parsed into a new record,
        /// but only the last line's record is returned. Returns null when there are no data lines
        /// or no registered type, or when reading throws.
        /// </summary>
        public Model.TecrotCartPLInfo_4_1 GET_TECROT_CART()
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;

            Type type = null;
            Assembly ass = DALFactory.DataAccess.GetAssemblyTypeTecrotCartPL(ref type);
            object O_T_O = null;
            if (ass != null && type != null)
            {
                try
                {
                    IEnumerable<string> lines = File.ReadAllLines(FILE_PATH).Where(line => !string.IsNullOrWhiteSpace(line));
                    foreach (var line in lines)
                    {
                        O_T_O = TecrotCartPLTypes(line, type);
                        // Resetting the cursor keeps one line's column from carrying over into the
                        // next line's parse.
                        INDEX_POSITION = -1;
                    }
                    return (Model.TecrotCartPLInfo_4_1)O_T_O;
                }
                catch (Exception ex)
                {
                    PRUtility.Helper.WriteLog(ex.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the fields of O, creating a new T when O is null, from one line, and recurses into
        /// array elements; header is skipped. INDEX_POSITION is shared across the recursion, so
        /// each nested call continues from where the previous positioned field ended.
        /// </summary>
        private object TecrotCartPLTypes(string Line, Type T, object O = null)
        {
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] fields = T.GetFields();
                char[] Line_Data = Line.ToCharArray();

                Type type = null;

                if (O == null)
                {
                    O = Activator.CreateInstance(T);
                }
                for (int f = 0; f < fields.Length; f++)
                {
                    if (fields[f].Name == "header")
                        continue;
                    if (fields[f].MemberType == MemberTypes.Field)
                    {
                        type = StructSerializer.Serializer.GetFieldType(fields[f]);
                        object[] attrs = fields[f].GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
                        if (attrs != null && attrs.Length > 0)
                        {
                            StructSerializer.StructElementAttribute strSize = null;
                            // strSize ends up as the last StructElementAttribute on the field.
                            foreach (Attribute attr in attrs)
                            {
                                strSize = attr as StructSerializer.StructElementAttribute;
                                if (strSize == null)
                                    continue;
                            }
                            if (type.IsArray)
                            {
                                if (type == typeof(Model.Floor_Defs[]))
                                {
                                    if (O != null && O.GetType() == typeof(Model.TecrotCartPLInfo_4_1))
                                    {
                                        // The Floor_Defs count comes from the no_entries field of
                                        // the same object, so no_entries must already have been
                                        // parsed earlier in field order; a value of 3 creates
                                        // three entries.
                                        Array A = Array.CreateInstance(type.GetElementType()
                                            , Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));
                                        fields[f].SetValue(O, A);
                                        for (int i = 0; i < A.Length; i++)
                                        {
                                            // Element types need a public parameterless
                                            // constructor, or this throws.
                                            object o = type.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            // Entry i starts at i * Size + Position. For example,
                                            // with Size 40 and Position 12, entry 1 starts at 52
                                            // and entry 2 at 92. Entry 0 gets 0, so its scalar
                                            // fields go through SetObjectData rather than a
                                            // positioned read.
                                            INDEX_POSITION = i * strSize.Size > 0 ? i * strSize.Size + strSize.Position : 0;
                                            TecrotCartPLTypes(Line, o.GetType(), o);
                                            A.SetValue(o, i);
                                        }
                                    }
                                }
                                else if (type == typeof(Model.Shekel_Floor[]))
                                {
                                    if (O != null && O.GetType() == typeof(Model.Floor_Defs))
                                    {
                                        Array A = Array.CreateInstance(type.GetElementType()
                                             , strSize.Occurs);
                                        fields[f].SetValue(O, A);
                                        // Span of one Shekel_Floor element, computed by the
                                        // serializer from Occurs and Size.
                                        int Size = StructSerializer.Serializer.GetSizeOfArrayEntity(strSize.Occurs, strSize.Size);

                                        for (int i = 0; i < A.Length; i++)
                                        {
                                            object o = type.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            // Only a zero cursor is moved, to i * Size + Position;
                                            // this happens inside Floor_Defs entry 0. A cursor
                                            // already above zero is kept, because the previous
                                            // element's positioned reads have already advanced it.
                                            INDEX_POSITION = INDEX_POSITION == 0 ? INDEX_POSITION + i * Size + strSize.Position : INDEX_POSITION;
                                            TecrotCartPLTypes(Line, o.GetType(), o);
                                            A.SetValue(o, i);
                                        }
                                    }
                                }
                            }
                            else if (type.IsPrimitive || type == typeof(string))
                            {
                                // A positive cursor reads the field at that column and then moves
                                // past it. For example, cursor 52 with Size 6 reads from column 52
                                // and leaves 58 for the next field.
                                if (INDEX_POSITION > 0)
                                {
                                    StructSerializer.Serializer.SetObjectDataByPosition(Line_Data
                                        , type, O, strSize, ref fields[f], INDEX_POSITION);
                                    INDEX_POSITION = INDEX_POSITION + strSize.Size;
                                }
                                else StructSerializer.Serializer.SetObjectData(Line_Data
                                    , type, O, strSize, ref fields[f], 0);
                            }

                        }

                    }
                }
            }
            return O;
        }
    }
}
