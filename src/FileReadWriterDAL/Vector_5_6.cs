/*
 * Reads and writes one fixed-width VectorInfo_5_6 record in a text file, and converts the record
 * to and from a string. The file path is held in FILE_PATH, which starts from configuration and is
 * rewritten by each read or write that resolves a path, so later calls reuse the path the last
 * call settled on. The record layout comes from the type returned by
 * DataAccess.GetAssemblyTypeVector6, whose public fields carry StructElementAttribute sizes and
 * positions. Most paths pass the work to GenericData, while GET_VECTOR with VectorTypes6 and
 * WriteToVectorInfo_5_61x walk those fields directly with reflection. The write methods first read
 * the stored record and replace it only when none is read back or the stored one compares greater.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using Model;
using PRUtility;
using IDAL;
using DALFactory;

namespace FileReadWriterDAL
{
    public class Vector_5_6 : IVector_5_6
    {
        /// <summary>
        /// Target file path, set from the Vector6 app setting or 1306.txt, then replaced on each
        /// call that resolves a path, so it is state shared across calls on one instance.
        /// </summary>
        private string FILE_PATH;
        /// <summary>
        /// Working directory from the WorkingDirectory app setting, passed to Helper.GetfullPath;
        /// it is null when reading configuration throws.
        /// </summary>
        private string WD;

        /// <summary>
        /// Character cursor used while VectorTypes6 parses a line; a value of 0 or below means no
        /// cursor is set, so fields are read at their attribute Position. GET_VECTOR resets it to
        /// -1 after each line.
        /// </summary>
        public int INDEX_POSITION { get; set; }
        
        
        public Vector_5_6()
        {
            INDEX_POSITION = -1;
            try
            {
                
                // An absent or empty Vector6 setting falls back to 1306.txt; the catch covers a
                // configuration system that fails to load.
                FILE_PATH =String.IsNullOrEmpty((System.Configuration.ConfigurationManager.AppSettings["Vector6"])) ? "1306.txt" : System.Configuration.ConfigurationManager.AppSettings["Vector6"];
            }
            catch
            {
                FILE_PATH = "1306.txt";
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
        /// Loads the record from disk. A non-null FP is resolved by GetFilePath as a file or a
        /// directory; with FP null the current FILE_PATH is expanded against WD. When null is
        /// returned, Err carries the reason, including the path message when no path results.
        /// </summary>
        public VectorInfo_5_6 GetVector_5_6(out string Err, string FP = null)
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
                    // Clearing the path makes the check below return null with the path-not-found
                    // message, which replaces e.Message in Err.
                    FILE_PATH = null;


                }
            }
            else
            {
                // The result is stored back, so repeated calls with FP null keep passing the
                // already-expanded path to Helper.GetfullPath.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";

                return null;

            }

           
            
                // The header attached to the result is a new, empty HeaderInfo, not one read from
                // the file.
                HeaderInfo header = new HeaderInfo();
                GenericData genericData = new GenericData();

                Type T = null;
                DataAccess.GetAssemblyTypeVector6(ref T);
                if (String.IsNullOrEmpty(FILE_PATH) || T == null) return null;
                // GenericData fills Err on its own failures; a null V drops through to the final
                // return null.
                VectorInfo_5_6 V = genericData.GET_OBJECT<VectorInfo_5_6>(T, FILE_PATH, out Err);

                if (V != null && header != null)
                {
                    V.header = header;
                    return V;
                }


            


            return null;
        }

        /// <summary>
        /// Reads the header through Header.GetHeader and the body through GET_VECTOR, using FP as
        /// given with no directory handling; it returns null unless both parts are found. Only the
        /// Err from GetHeader is reported.
        /// </summary>
        public VectorInfo_5_6 GetVector_5_6x(out string Err, string FP = null)
        {
            Err = "";
            if (FP != null) FILE_PATH = FP;
            Header h = new Header();
            HeaderInfo header = h.GetHeader(FILE_PATH, out Err);
            VectorInfo_5_6 V = GET_VECTOR();
            if (V != null && header != null)
            {
                V.header = header;
                return V;
            }


            return null;
        }

        /// <summary>
        /// Sets FILE_PATH from FP. A path that cannot be read for attributes, or an existing file
        /// with a name part, is used as is; an existing directory gets the file name of the current
        /// FILE_PATH appended, or Data.txt if there is none. Example: FP data as an existing
        /// directory, with FILE_PATH 1306.txt, gives data combined with 1306.txt. Err is left
        /// empty.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!String.IsNullOrEmpty(FP))
            {

                FileAttributes? fa;
                try
                {

                    // Throws for a missing path, bad characters or denied access; each of these is
                    // handled by setting fa to null, so FP is then used unchanged.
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
                    // Only reached for an existing directory, or for an existing file whose path
                    // has no file-name part, which then falls to Data.txt.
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
        /// Saves V6 when no record is read back from the file or the stored record's CompareTo(V6)
        /// is positive; otherwise it writes nothing and returns true. It returns false for a null
        /// V6, a failed write or any exception, which is logged.
        /// </summary>
        public bool WriteToVectorInfo_5_6(VectorInfo_5_6 V6, string FP = null)
        {
            string Err = "";
            try
            {
                if (V6 == null) return false;
                if (FP != null)
                {
                    try
                    {
                        GetFilePath(FP, out Err);
                    }
                    catch
                    {
                        // Rethrown so the outer catch logs it and returns false.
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

                // Called without FP, so it re-reads from the FILE_PATH just resolved above.
                VectorInfo_5_6 tmp = GetVector_5_6(out Err);

                // Any null tmp qualifies, whatever Err holds, so a missing or unreadable file
                // leads to a fresh write.
                if ((tmp == null && Helper.IsFileNotExist(Err)) || (tmp == null && string.IsNullOrWhiteSpace(Err)) || tmp == null || tmp.CompareTo(V6) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeVector6(ref T);

                    GenericData genericData = new GenericData();
                    if (T != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        return genericData.WriteToGenericObject<VectorInfo_5_6>(V6, T, FILE_PATH, "N");
                    }
                    return false;
                }

            }
            catch(Exception Ex)
            {
                Helper.WriteLog(Ex.Message);
                return false;
            }

            // Reached when the stored record's CompareTo(V6) is zero or negative.
            return true;

        }

        /// <summary>
        /// Parses a record from a string instead of a file, passing IS_TANDEM through to
        /// GenericData. It returns null for blank input, an unresolved type, or a parse that fails
        /// or throws; a thrown error is logged.
        /// </summary>
        public VectorInfo_5_6 GetObject(string DATA,bool IS_TANDEM=false)
        {
            if (String.IsNullOrWhiteSpace(DATA)) return null;


            HeaderInfo header = new HeaderInfo();
            GenericData genericData = new GenericData();
            Type T = null;
            VectorInfo_5_6 V6 = null;
            DataAccess.GetAssemblyTypeVector6(ref T);
            if (T == null) return null;
            try
            {
                V6 = genericData.GET_OBJECT_DATA<VectorInfo_5_6>(T, DATA.ToCharArray(),IS_TANDEM);

                if (V6 != null && header != null)
                {
                    V6.header = header;
                    return V6;
                }
                else return null;
            }
            catch(Exception Ex)
            {
                Helper.WriteLog(Ex.Message);

            }




            // Only reached after GET_OBJECT_DATA throws, when V6 was never assigned, so the result
            // is null.
            return V6;

        }

        /// <summary>
        /// Serializes V6 to its fixed-width string through GenericData; it returns null when the
        /// type cannot be resolved or serialization throws.
        /// </summary>
        public string GetDataFromObject(VectorInfo_5_6 V6)
        {
            try
            {
                Type T = null;
                DataAccess.GetAssemblyTypeVector6(ref T);

                GenericData genericData = new GenericData();
                if (T != null)
                {
                    return genericData.GetFromoGenericObject<VectorInfo_5_6>(V6, T, "N");
                }
                else return null;

            }
            catch (Exception Ex)
            {
                Helper.WriteLog(Ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same compare-then-write rule as WriteToVectorInfo_5_6, but with no FP; the path comes
        /// from GetVector_5_6 expanding the current FILE_PATH.
        /// </summary>
        public bool WriteToVectorInfo_5_6x(VectorInfo_5_6 V6)
        {
            if (V6 == null) return false;
            try
            {
                string Err = "";
                VectorInfo_5_6 check = GetVector_5_6(out Err);

                if (check == null || check.CompareTo(V6) > 0)
                {
                    Type T = null;
                    DataAccess.GetAssemblyTypeVector6(ref T);
                    GenericData genericData = new GenericData();
                    if (T != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        return genericData.WriteToGenericObject<VectorInfo_5_6>(V6, T, FILE_PATH, "N");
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
        /// Builds the output line by hand. It walks the record type's public fields in the order
        /// GetFields returns them, writing the header field through Header.GetWriteHeaderData and
        /// every other field through GetWriteVectorData. It then writes the text with the
        /// serializer's encoding; an empty result gives false.
        /// </summary>
        public bool WriteToVectorInfo_5_61x(VectorInfo_5_6 V6)
        {
            if (V6 == null) return false;
            try
            {
                string Err = "";
                VectorInfo_5_6 check = GetVector_5_6(out Err);

                if (check == null || check.CompareTo(V6) > 0)
                {
                    Type T = null;
                    System.Reflection.Assembly ASS = DataAccess.GetAssemblyTypeVector6(ref T);
                    StringBuilder S_B = new StringBuilder();
                    if (T != null && ASS != null)
                    {
                        FieldInfo[] V_DATA_FIELDS = T.GetFields();
                        foreach (var nextField in V_DATA_FIELDS)
                        {
                            if (nextField.Name == "header")
                            {

                                Header h = new Header();
                                h.GetWriteHeaderData(V6.header, ref S_B);

                            }
                            else
                            {
                                GetWriteVectorData(V6, nextField, ref S_B);

                            }
                        }
                        if (S_B != null && S_B.Length > 0)
                        {
                            return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), StructSerializer.Serializer.encoding);
                        }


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
        /// Appends data formatted by Helper.GetFormatData to the given length, with the given
        /// numeric and padding options.
        /// </summary>
        private void WritePrimData(string data,int length,bool isNumData,bool isLeftPad, ref StringBuilder S_B)
        {
            S_B.Append(Helper.GetFormatData(data,length,isNumData,isLeftPad));

        }
        
       /// <summary>
       /// Emits each element of a primitive or string array as a field of the attribute's Size,
       /// with IsNumeric driving both the numeric flag and left padding. Null or empty arrays, and
       /// arrays of other element types, add nothing.
       /// </summary>
       private void WriteArrData(object[] O, Type T, StructSerializer.StructElementAttribute structElementAttribute, ref StringBuilder S_B)
        {
            if (O != null && O.Length > 0)
            {
                if (T.GetElementType().IsPrimitive || T.GetElementType() == typeof(string))
                {
                    for (int i=0;i<O.Length;i++)
                    {
                        WritePrimData(O[i].ToString(), structElementAttribute.Size, structElementAttribute.IsNumeric, structElementAttribute.IsNumeric, ref S_B);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one field of V in fixed-width form, once per StructElementAttribute on it.
        /// Scalars are formatted with the numeric and left-pad flags set, arrays of primitives or
        /// strings go to WriteArrData, and arrays of other types are expanded by recursing into
        /// each element's public fields. Fields without the attribute, and class fields that are
        /// not arrays, add nothing.
        /// </summary>
        private void GetWriteVectorData(object V, FieldInfo NEXT_FIELD, ref StringBuilder S_B)
        {
            Type H_TYPE = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);
            object[] attributes = NEXT_FIELD.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
            if (attributes != null)
            {

                foreach (var attribute in attributes)
                {
                    var sserAttribute = attribute as StructSerializer.StructElementAttribute;
                    if (sserAttribute != null)
                    {
                        if (H_TYPE == typeof(string) || H_TYPE.IsPrimitive)
                        {
                            S_B.Append(PRUtility.Helper.GetFormatData(NEXT_FIELD.GetValue(V).ToString(), sserAttribute.Size, true, true));
                        }
                        


                        else if (H_TYPE.IsArray)
                        {
                            if (H_TYPE.GetElementType().IsPrimitive || H_TYPE.GetElementType() == typeof(string))
                            {
                                WriteArrData((object[])NEXT_FIELD.GetValue(V), H_TYPE, sserAttribute, ref S_B);


                            }
                            else
                            {
                                object[] arr = (object[])NEXT_FIELD.GetValue(V);
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    var fields = arr[i].GetType().GetFields();
                                    foreach(var nextField in fields)
                                    {
                                        GetWriteVectorData(arr[i], nextField, ref S_B);

                                    }
                                    

                                }

                            }
                           

                        }



                    }

                }
            }


        }


        /// <summary>
        /// Field writer that handles scalars as GetWriteVectorData does, writes string[] and int[]
        /// elements with the numeric flag off, and flattens arrays of other types one level,
        /// writing their scalar members and skipping their array members.
        /// </summary>
        private void GetWriteVectorData1(VectorInfo_5_6 V, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            Type RC = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);
            object[] attributes = NEXT_FIELD.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
            if (attributes != null)
            {

                foreach (var attribute in attributes)
                {
                    var sserAttribute = attribute as StructSerializer.StructElementAttribute;
                    if (sserAttribute != null)
                    {
                        if (RC == typeof(string) || RC.IsPrimitive)
                        {
                            S_B.Append(PRUtility.Helper.GetFormatData(NEXT_FIELD.GetValue(V).ToString(), sserAttribute.Size, true, true));
                        }
                        else if (RC.IsArray)
                        {
                            if (RC == typeof(string[]) || RC == typeof(int[]))
                            {
                                object[] arr = (object[])NEXT_FIELD.GetValue(V);

                                for (int i = 0; i < arr.Length; i++)
                                {
                                    S_B.Append(PRUtility.Helper.GetFormatData(arr[i].ToString(), sserAttribute.Size, false, true));
                                }
                            }
                            else
                            {
                                object[] arr = (object[])NEXT_FIELD.GetValue(V);
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    FieldInfo[] fields = arr[i].GetType().GetFields();

                                    foreach (var field in fields)
                                    {
                                        Type tempType = StructSerializer.Serializer.GetFieldType(field);
                                        object[] tmpAttr = field.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
                                        if (tmpAttr != null && tmpAttr.Length > 0)
                                        {
                                            foreach (var t_Attr in tmpAttr)
                                            {
                                                var t_sserAttribute = t_Attr as StructSerializer.StructElementAttribute;
                                                if (t_sserAttribute != null)
                                                {
                                                    if (tempType.IsArray)
                                                    {


                                                    }
                                                    else
                                                    {
                                                        S_B.Append(PRUtility.Helper.GetFormatData(field.GetValue(arr[i]).ToString(), t_sserAttribute.Size, true, true));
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
            }


        }


        /// <summary>
        /// Parses the file line by line with VectorTypes6, skipping blank lines. Each line creates
        /// a new object, so the record from the last non-blank line is returned, and a file with no
        /// such lines returns null. Read errors are logged and give null.
        /// </summary>
        private VectorInfo_5_6 GET_VECTOR()
        {
            if (String.IsNullOrEmpty(FILE_PATH)) return null;
            
            Type V_TYPE = null;
            System.Reflection.Assembly V_ASS = DataAccess.GetAssemblyTypeVector6(ref V_TYPE);

            object V = null;

            if (V_ASS != null && V_TYPE != null)
            {

                try
                {
                    var lines = File.ReadAllLines(FILE_PATH, Encoding.GetEncoding(StructSerializer.Serializer.encoding)).Where(line => !string.IsNullOrWhiteSpace(line));
                    foreach (var line in lines)
                    {
                        V = VectorTypes6(line, V_TYPE);
                        // Resets the cursor so the next line starts again from attribute
                        // positions.
                        INDEX_POSITION = -1;

                    }
                    return (VectorInfo_5_6)V;
                }
                catch (Exception Ex)
                {
                    Helper.WriteLog(Ex.Message);
                    return null;

                }


            }

            return null;
        }

        /// <summary>
        /// Fills O, or a new instance of T, from the fixed-width Line using each public field's
        /// StructElementAttribute, skipping the header field. Scalars are read at their attribute
        /// position until an array has set INDEX_POSITION; from then on fields are read one after
        /// another from that cursor. Elements of class-typed arrays are filled by recursive calls
        /// that share the same cursor.
        /// </summary>
        private object VectorTypes6(string Line, Type T,object O=null)
        {
            if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] fields = T.GetFields();
                char[] gStr = Line.ToCharArray();
                Type C = null;
                if (O == null)
                {
                    O = Activator.CreateInstance(T);
                }

                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i].Name == "header")
                    {
                        continue;
                    }
                    if (fields[i].MemberType == MemberTypes.Field)
                    {


                        C = StructSerializer.Serializer.GetFieldType(fields[i]);
                        object[] attributes = fields[i].GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                        {
                            StructSerializer.StructElementAttribute sserAttribute = null;
                            // The attribute used below is the last one returned;
                            // GetCustomAttributes is already filtered to this attribute type.
                            foreach (var attribute in attributes)
                            {
                                sserAttribute = attribute as StructSerializer.StructElementAttribute;
                                if (sserAttribute == null)
                                {
                                    continue;
                                }
                            }

                            if (C.IsArray)
                            {
                                int Occurs = 0;
                                // A positive Occurs wins. Otherwise the count is taken from a
                                // no_entries field already parsed into O, so that field must be
                                // filled before the array. If it is absent or not numeric, Occurs
                                // stays 0 and the array field is left unset.
                                if (sserAttribute.Occurs > 0)
                                {
                                    Occurs = sserAttribute.Occurs;
                                }
                                else
                                {
                                    try
                                    {
                                        Occurs = Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O));

                                    }
                                    catch { }


                                }

                                if (C.GetElementType().IsPrimitive || C.GetElementType() == typeof(string))
                                {
                                    if (Occurs > 0)
                                    {

                                        Array arr = Array.CreateInstance(C.GetElementType(), Occurs);
                                        fields[i].SetValue(O, arr);
                                        // Starts at the attribute Position unless a positive
                                        // cursor already exists. Example: Position 10, Size 4 and
                                        // Occurs 3 read offsets 10, 14 and 18 and leave the cursor
                                        // at 22.
                                        INDEX_POSITION = INDEX_POSITION <= 0 ? sserAttribute.Position : INDEX_POSITION;
                                        for (int j = 0; j < arr.Length; j++)
                                        {
                                            arr.SetValue(StructSerializer.Serializer.GetEnurableData(gStr, INDEX_POSITION, sserAttribute.Size), j);
                                            INDEX_POSITION += sserAttribute.Size;

                                        }
                                        fields[i].SetValue(O, arr);


                                    }
                                }
                                else
                                {
                                    if (Occurs > 0)
                                    {
                                        Array arr = Array.CreateInstance(C.GetElementType(), Occurs);
                                        fields[i].SetValue(O, arr);
                                        for (int j = 0; j < arr.Length; j++)
                                        {
                                            // Each element type needs a public parameterless
                                            // constructor.
                                            object temp = C.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            // With no cursor set, element 0 sets the cursor to 0,
                                            // so its scalar members go through SetObjectData, and
                                            // element j above 0 starts at j*Size+Position; for
                                            // example Size 20 and Position 5 give 25 for j=1.
                                            // After that, the recursive call moves the shared
                                            // cursor itself.
                                            if (!(INDEX_POSITION>0)) INDEX_POSITION = j * sserAttribute.Size > 0 ? j * sserAttribute.Size + sserAttribute.Position : 0;

                                            VectorTypes6(Line, temp.GetType(), temp);
                                            arr.SetValue(temp, j);
                                        }



                                    }


                                }



                            }
                            else if (C.IsPrimitive || C == typeof(string))
                            {
                                // A cursor of 0 counts as unset, like -1. In the else branch
                                // SetObjectData receives 0 and the cursor does not move.
                                if(INDEX_POSITION>0)
                                {
                                    
                                    StructSerializer.Serializer.SetObjectDataByPosition(gStr, C, O, sserAttribute, ref fields[i],INDEX_POSITION);

                                    INDEX_POSITION += sserAttribute.Size;
                                }
                                else
                                StructSerializer.Serializer.SetObjectData(gStr, C, O, sserAttribute, ref fields[i], 0);

                            }




                        }

                    }

                }

            }


            return O;

        }
    }
}
