/*
 * Older reflection-based reader and writer for the same record. Reading takes every non-blank line
 * of the file, parses it field by field with TecrotShitaZeroTypes and returns the object built
 * from the last line; the header comes from a separate Header reader. TecrotShitaZeroTypes
 * recurses into LocalFloors elements and uses the shared instance field INDEX_POSITION to carry
 * the character offset between recursion levels, so the offset is reset to -1 after each line.
 * Writing builds one fixed-width string from the record's fields in reflection order and saves it
 * in the Shift JIS code page. The write follows the same rule as WriteToTecrotShitaZero: the
 * stored record is replaced only when the comparison allows.
 */
using EarthquakeInformationInside;
using Model;
using PRUtility;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StructSerializer;

namespace FileReadWriterDAL
{
    public partial class TecrotShitaZero
    {
        /// <summary>
        /// Gets TecrotShitaZeroInfo_4_2 type from the specified file.
        /// </summary>
        /// <returns></returns>
        public TecrotShitaZeroInfo_4_2 GetTecrotShitaZero1()
        {
            string ERROR = "";
            Header h = new Header();
            // Uses FILE_PATH as currently set, with no working-directory join; both the header and
            // the body must load, or null is returned.
            HeaderInfo header = h.GetHeader(FILE_PATH, out ERROR);

            TecrotShitaZeroInfo_4_2 tec_shi_zer = this.GET_TECROT_SHITA_ZERO();
            if (tec_shi_zer != null && header != null)
            {
                tec_shi_zer.header = header;
                return tec_shi_zer;
            }
            return null;
        }

        /// <summary>
        /// Writes the specified tecrot shita types to the file src,
        /// and unless there is an error then this method returns a true,
        /// otherwise it returns a false.
        /// </summary>
        /// <param name="t_zero">The t zero.</param>
        /// <returns></returns>
        public bool WriteToTecrotShitaZero1(TecrotShitaZeroInfo_4_2 t_zero)
        {

            if (t_zero == null) return false;
            string Err = "";
            try
            {
                // This read runs FILE_PATH through the working directory first, so the write below
                // goes to that resolved path.
                TecrotShitaZeroInfo_4_2 firstData = GetTecrotShitaZero(out Err, null);
                // Writes only when no record was read or the stored one compares greater than
                // t_zero; otherwise it falls through to return true without writing.
                if (firstData == null || firstData.CompareTo(t_zero) > 0)
                {
                    if (string.IsNullOrEmpty(FILE_PATH)) return false;
                    Type GenericType = null;
                    Assembly GenericAssembly = DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
                    StringBuilder S_B = new StringBuilder();
                    if (GenericType != null && GenericAssembly != null)
                    {
                        // Fields are emitted in the order GetFields returns them, so the output
                        // column layout follows that order.
                        FieldInfo[] H_FIELDS = GenericType.GetFields();
                        foreach (FieldInfo fi in H_FIELDS)
                        {
                            if (fi.Name == "header")
                            {
                                Header h = new Header();
                                h.GetWriteHeaderData(t_zero.header, ref S_B);
                            }
                            else
                            {
                                GetWriteTecrotShitaZeroData(t_zero, fi, GenericAssembly, GenericType, ref S_B);
                            }
                        }
                    }
                    if (S_B != null && S_B.Length > 0)
                    {
                        // The whole record is written as one string; an empty builder means
                        // nothing was produced, and the result is false.
                        return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), IDAL.Declarations.CODE_PAGE.SHIFT_JIS);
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
        /// Gets the write tecrot shita zero data.
        /// </summary>
        /// <param name="T_ZERO">The t zero.</param>
        /// <param name="NEXT_FIELD">The next field.</param>
        /// <param name="H_ASS">The handle ass.</param>
        /// <param name="H_TYPE">The handle type.</param>
        /// <param name="S_B">The s b.</param>
        private void GetWriteTecrotShitaZeroData(TecrotShitaZeroInfo_4_2 T_ZERO, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            // Appends the fixed-width text of one field to S_B. Strings and primitives are
            // formatted to the attribute's Size by Helper.GetFormatData. A LocalFloors array is
            // written element by element, each element's attributed fields in turn. Other field
            // types, and fields without a StructElementAttribute, append nothing. A null value
            // throws at ToString, which the caller logs and turns into false.
            Type FT = Serializer.GetFieldType(NEXT_FIELD);
            StructElementAttribute attr = null;
            object[] atrs = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (atrs != null)
            {
                foreach (Attribute at in atrs)
                {
                    attr = at as StructElementAttribute;
                    if (attr == null) continue;
                    if (FT == typeof(string) || FT.IsPrimitive)
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(T_ZERO).ToString(), attr.Size, true, true));
                    }
                    else if (FT.IsArray)
                    {
                        Type ST = Serializer.GetFieldType(NEXT_FIELD);
                        if (ST == typeof(LocalFloors[]))
                        {
                            // Elements are appended back to back with no separator, so the array's
                            // text is its Length times the summed sizes of an element's fields.
                            for (int i = 0; i < T_ZERO.local_floors.Length; i++)
                            {
                                FieldInfo[] SBJ_FIELDS = T_ZERO.local_floors[i].GetType().GetFields();
                                foreach (FieldInfo sfi in SBJ_FIELDS)
                                {
                                    object[] SBJ_ATRS = sfi.GetCustomAttributes(typeof(StructElementAttribute), false);
                                    if (SBJ_ATRS != null && SBJ_ATRS.Length > 0)
                                    {
                                        foreach (Attribute sat in SBJ_ATRS)
                                        {
                                            StructElementAttribute sattr = sat as StructElementAttribute;
                                            if (sattr == null) continue;
                                            S_B.Append(Helper.GetFormatData(sfi.GetValue(T_ZERO.local_floors[i]).ToString(), sattr.Size,
                                                        true, true));

                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        public TecrotShitaZeroInfo_4_2 GET_TECROT_SHITA_ZERO()
        {
            // Uses FILE_PATH unresolved; an empty path or a missing record type gives null.
            if (string.IsNullOrEmpty(FILE_PATH)) return null;
            Type GenericType = null;
            Assembly GenericAssembly = DALFactory.DataAccess.GetAssemblyTypeTecrotShitaZero(ref GenericType);
            object O = null;
            if (GenericAssembly != null && GenericType != null)
            {
                 try
                {
                    var data = from line in File.ReadAllLines(FILE_PATH)
                               where !string.IsNullOrWhiteSpace(line)
                               select line;

                    // Each line is parsed into a new object that replaces the previous one, so
                    // with several lines only the last is returned; a file with no non-blank lines
                    // returns null.
                    foreach(string d in data)
                    {
                        O = TecrotShitaZeroTypes(d.ToString(), GenericType);
                        // Resets the shared offset so that what one line's array parsing leaves
                        // behind cannot shift the parsing of the next line.
                        this.INDEX_POSITION = -1;
                    }
                    return (TecrotShitaZeroInfo_4_2)O;
                }
                catch (Exception ex)
                {
                    Helper.WriteLog(ex.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills the fields of O, or of a new instance of T, from one fixed-width Line, skipping
        /// "header". For each field with a StructElementAttribute, primitives and strings are read
        /// through Serializer. A LocalFloors[] on the top-level record becomes an array whose
        /// elements are parsed by recursive calls on the same Line. Fields are visited in GetFields
        /// order. A non-class T, a null T or an empty line returns O untouched.
        /// </summary>
        private object TecrotShitaZeroTypes(string Line, Type T, object O = null)
        {
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] FIELDS = T.GetFields();
                char[] char_line = Line.ToCharArray();
                Type F_TYPE = null;
                if (O == null)
                {
                    O = Activator.CreateInstance(T);
                }
                for (int i = 0; i < FIELDS.Length; i++)
                {
                    if (FIELDS[i].Name == "header") continue;

                    if (FIELDS[i].MemberType == MemberTypes.Field)
                    {
                        F_TYPE = Serializer.GetFieldType(FIELDS[i]);


                        object[] atrs = FIELDS[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                        if (atrs != null && atrs.Length > 0)
                        {
                            StructElementAttribute attr = null;
                            // Leaves attr as the last StructElementAttribute found; only its Size
                            // and Position are used below.
                            foreach (Attribute at in atrs)
                            {
                                attr = at as StructElementAttribute;
                                if (attr == null) continue;

                            }

                            if (F_TYPE.IsArray)
                            {
                                if (F_TYPE == typeof(LocalFloors[]))
                                {
                                    if (O != null && O.GetType() == typeof(TecrotShitaZeroInfo_4_2))
                                    {
                                        // The array length is the already parsed no_entries value,
                                        // so no_entries must come before this field in GetFields
                                        // order; a value of 0 gives an empty array.
                                        Array array = Array.CreateInstance(F_TYPE.GetElementType(), Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));
                                        FIELDS[i].SetValue(O, array);


                                        for (int j = 0; j < array.Length; j++)
                                        {
                                            object data = F_TYPE.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            // Element 0 gets offset 0, so its fields go through
                                            // SetObjectData like the record's own fields. Later
                                            // elements start at j * Size + Position of the array's
                                            // attribute. For example, with Size 20 and Position
                                            // 40, element 1 starts at 60 and element 2 at 80.
                                            this.INDEX_POSITION = (j * attr.Size) > 0 ? (j * attr.Size) + attr.Position : 0;
                                            // The recursive call fills data in place. With two or
                                            // more elements, INDEX_POSITION is left at the end of
                                            // the last element, so fields after the array in
                                            // GetFields order are also read by position.
                                            this.TecrotShitaZeroTypes(Line, data.GetType(), data);
                                            array.SetValue(data, j);
                                        }

                                    }
                                }

                            }
                            else if (F_TYPE.IsPrimitive || F_TYPE == typeof(string))
                            {
                                // A positive offset means an element after the first is being
                                // parsed: fields are read one after another from it, and the
                                // offset advances by each field's Size. Otherwise each field goes
                                // through SetObjectData with offset 0.
                                if (this.INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(char_line, F_TYPE, O, attr, ref FIELDS[i], this.INDEX_POSITION);
                                    this.INDEX_POSITION += attr.Size;
                                }
                                else
                                    Serializer.SetObjectData(char_line, F_TYPE, O, attr, ref FIELDS[i], 0);
                            }
                        }
                    }
                }
            }
            return O;
        }
    }
}
