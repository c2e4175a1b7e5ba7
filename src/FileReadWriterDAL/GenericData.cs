/*
 * Converts objects to and from fixed-width text records by reflection. The writers walk a type's
 * public fields in declaration order (MetadataToken) and skip a field named header. They append
 * each field that carries a StructElementAttribute, padded to its Size, and recurse into nested
 * objects and arrays; the record is returned as a string or written to a file. The readers load a
 * file in Serializer.encoding, drop blank lines and build one object per line from each
 * attribute's Position, Size and Occurs. GET_STRUCT_DATA and GET_VECTOR keep their cursor in the
 * shared INDEX_POSITION property across recursive calls, while the GET_OBJECT_DATA methods pass an
 * explicit cursor and reject lines longer than the fields consume.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using DALFactory;
using IDAL;
using StructSerializer;
using System.Reflection;
using PRUtility;
using ModelData;
using System.Security.Principal;
using ModelInsideData;

namespace FileReadWriterDAL
{
    /// <summary>
    /// Its only mutable state is INDEX_POSITION, so one instance parses one line at a time; the
    /// writers and the GET_OBJECT_DATA methods work only from their arguments.
    /// </summary>
    public sealed class GenericData
    {
        /// <summary>
        /// Character cursor for DataStructTypes and DataTypes. Zero or less means no sequential
        /// position is known yet, so scalar fields are read through SetObjectData. Once an array
        /// has made it positive, later fields are read one after another from it. The
        /// GET_OBJECT_DATA methods take a parameter of the same name that hides this property and
        /// leave it untouched.
        /// </summary>
        public int INDEX_POSITION { get; set; }
        
        public GenericData()
        {
            // -1 marks the cursor as unset; the line readers reset it only after each line, so the
            // first line parsed depends on this starting value.
            INDEX_POSITION = -1;
        }
        //Write data from a generic type to a given type
        public string GetFromoGenericObject<T>(T O, Type T_Type, string DT_PREF="N")
        {
            // Returns null when O is null, when T_Type is null, when no field produced output, or
            // when any step throws (the message is logged). T_Type supplies the field list but
            // values are read from O, so O must be an instance of T_Type or of a type derived from
            // it for GetValue to succeed.
            if (O != null)
            {
                try
                {
                    StringBuilder S_B = new StringBuilder();
                    if (T_Type != null)
                    {
                        // Only public instance fields are taken, ordered by MetadataToken so the
                        // output follows declaration order; a field named header, in any letter
                        // case and with surrounding spaces, is skipped.
                        var FIELDS = T_Type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(F => F.MetadataToken).ToArray();
                        foreach (var NEXT_FIELD in FIELDS)
                        {
                            if (NEXT_FIELD.Name.Trim().ToLower().Equals("header"))
                                continue;

                            // Top-level fields use the overload that takes IsNumeric into account
                            // for string fields; nested fields reach the other overload, where
                            // strings are never formatted as numeric.
                            GetWriteGenericData(O, NEXT_FIELD, DT_PREF, ref S_B);
                        }
                        // An empty builder gives null rather than an empty string.
                        if (S_B != null && S_B.Length > 0)
                            return S_B.ToString();
                    }
                }
                catch (Exception er)
                {
                    Helper.WriteLog(er.Message);
                    return null;
                }
            }
            return null;
        }

        //Write data from a generic type to a given type in a given file
        public bool WriteToGenericObject<T>(T O, Type T_Type, string FILE_PATH, string DT_PREF = "N")
        {
            // Returns false for a null object or a blank path, when no field produced output, or
            // after a logged exception; otherwise it returns the result of
            // Helper.WriteDataToFiles.
            if (O == null || string.IsNullOrWhiteSpace(FILE_PATH))
                return false;

            try
            {
                StringBuilder S_B = new StringBuilder();
                if (T_Type != null)
                {
                    // GetFields() without flags returns all public fields, static ones included,
                    // whereas GetFromoGenericObject limits its list to instance fields.
                    var FIELDS = T_Type.GetFields().OrderBy(F => F.MetadataToken).ToArray();
                    foreach (var NEXT_FIELD in FIELDS)
                    {
                        if (NEXT_FIELD.Name.ToLower().Trim().Equals("header"))
                            continue;

                        GetWriteGenericData(O, NEXT_FIELD, DT_PREF, ref S_B);

                    }
                    // Nothing is written when the record is empty, so an object with no attributed
                    // fields leaves the file untouched and yields false.
                    if (S_B != null && S_B.Length > 0)
                        return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), Serializer.encoding);

                }
            }
            catch (Exception er)
            {
                Helper.WriteLog(er.Message);
            }
            return false;
        }


        /// <summary>
        /// Same walk as GetFromoGenericObject, but with the date prefix fixed to N and the
        /// unfiltered GetFields list; errors are logged and give null.
        /// </summary>
        public string WriteFromGenericObjectToString<T>(T O, Type T_Type)
        {
            if (O != null)
            {
                try
                {
                    StringBuilder S_B = new StringBuilder();
                    string DT_PREF = "N";
                    if (T_Type != null)
                    {
                        var FIELDS = T_Type.GetFields().OrderBy(F => F.MetadataToken).ToArray();
                        foreach (var NEXT_FIELD in FIELDS)
                        {
                            if (NEXT_FIELD.Name.ToLower().Trim().Equals("header"))
                                continue;

                            GetWriteGenericData(O, NEXT_FIELD, DT_PREF, ref S_B);

                        }
                        if (S_B != null && S_B.Length > 0)
                            return S_B.ToString();
                    }
                }
                catch (Exception er)
                {
                    Helper.WriteLog(er.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Appends one field's fixed-width text to S_B once per StructElementAttribute on the
        /// field, so a field without the attribute adds nothing. Strings and primitives are padded
        /// to Size: for strings both format flags come from IsNumeric, for primitives both are
        /// true. DateTimes are formatted with the DT_PREF prefix and padded with both flags false.
        /// Nested objects and arrays recurse into the second overload.
        /// </summary>
        private void GetWriteGenericData(object V, FieldInfo NEXT_FIELD, string DT_PREF, ref StringBuilder S_B)
        {
            Type fT = Serializer.GetFieldType(NEXT_FIELD); // field type...
            object[] attrs = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (attrs != null)
            {
                foreach (Attribute s in attrs)
                {
                    StructElementAttribute ca = s as StructElementAttribute;
                    if (ca == null)
                        continue;

                    if (fT == typeof(string) || fT.IsPrimitive )
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(V)?.ToString(),
                            ca.Size, (fT == typeof(string) ? ca.IsNumeric : true), (fT == typeof(string) ? ca.IsNumeric : true)));
                    }
                    else if (fT ==typeof(DateTime))
                    {
                        S_B.Append(Helper.GetFormatData(Helper.GetStringFromShortDate(Convert.ToDateTime(NEXT_FIELD.GetValue(V)), DT_PREF),ca.Size,false, false));
                    }
                    else if (fT.IsClass && !fT.IsArray) // may be is class...
                    {
                        // The field's current object is walked field by field in declaration
                        // order. The nested type's header field is not skipped, and only its
                        // attributed fields produce text.
                        Object oVal = NEXT_FIELD.GetValue(V);
                        FieldInfo[] FIELDS = oVal.GetType().GetFields();
                             FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                        foreach (FieldInfo NEXT_NEW_FIELD in FIELDS)
                        {
                            GetWriteGenericData(oVal, NEXT_NEW_FIELD, ref S_B, DT_PREF);
                        }
                    }
                    else if (fT.IsArray) //is Array
                    {
                        // Arrays of these seven element types are written element by element, each
                        // padded to the same Size, so three ints with Size 4 take 12 characters.
                        // Every type here except string gets numeric formatting.
                        if (fT == typeof(string[]) || fT == typeof(int[]) || fT == typeof(long[]) || fT == typeof(short[]) || fT == typeof(float[])
                             || fT == typeof(double[]) || fT == typeof(decimal[]))
                        {
                            object[] oArr = ((Array)NEXT_FIELD.GetValue(V))?.Cast<object>().ToArray();
                             // A null or empty array adds nothing, and the break also ends the
                             // attribute loop for this field.
                             if (oArr == null || oArr.Length == 0)  //application error!!!
                                 break;

                            for (int i = 0; i < oArr.Length; i++)
                            {
                                S_B.Append(Helper.GetFormatData(oArr[i]?.ToString(),ca.Size, fT.GetElementType() != typeof(string), fT.GetElementType() != typeof(string)));
                            }
                        }
                        else
                        {
                            // Any other array is treated as a list of nested objects, and each
                            // element's public fields are written in declaration order through the
                            // second overload.
                            object[] oArr = (Object[])NEXT_FIELD.GetValue(V); 
                            if (oArr == null || oArr.Length == 0)  //application error !!!
                              break;

                            for (int i = 0; i < oArr.Length; i++)
                            {
                                FieldInfo[] FIELDS = oArr[i].GetType().GetFields();
                                     FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                                foreach (FieldInfo NEXT_NEW_FIELD in FIELDS)
                                {
                                    GetWriteGenericData(oArr[i], NEXT_NEW_FIELD, ref S_B, DT_PREF);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles fields below the top level with the same branches as the overload above, except
        /// that string fields are always non-numeric and primitive fields numeric, whatever
        /// IsNumeric says. Its parameter order, with DT_PREF last and optional, is what separates
        /// it from the first overload at call sites.
        /// </summary>
        private void GetWriteGenericData(object V, FieldInfo NEXT_FIELD, ref StringBuilder S_B, string DT_PREF = "N")
        {
            Type fT = Serializer.GetFieldType(NEXT_FIELD); // field type...
            object[] attrs = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (attrs != null)
            {
                foreach (Attribute s in attrs)
                {
                    StructElementAttribute ca = s as StructElementAttribute;
                    if (ca == null)
                        continue;

                    if (fT == typeof(string) || fT.IsPrimitive )
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(V)?.ToString(),
                            ca.Size, fT != typeof(string), fT != typeof(string)));
                    }
                    else if (fT == typeof(DateTime))
                    {
                        S_B.Append(Helper.GetFormatData(Helper.GetStringFromShortDate(Convert.ToDateTime(NEXT_FIELD.GetValue(V)), DT_PREF), ca.Size,false, false));
                    }
                    else if (fT.IsClass && !fT.IsArray) // may be is class...
                    {
                        Object oVal = NEXT_FIELD.GetValue(V);
                        FieldInfo[] FIELDS = oVal.GetType().GetFields();
                             FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                        foreach (FieldInfo NEXT_NEW_FIELD in FIELDS)
                        {
                            GetWriteGenericData(oVal, NEXT_NEW_FIELD, ref S_B, DT_PREF);
                        }
                    }
                    else if (fT.IsArray) //is Array
                    {
                        if (fT == typeof(string[]) || fT == typeof(int[]) || fT == typeof(long[]) || fT == typeof(short[]) || fT == typeof(float[])
                             || fT == typeof(double[]) || fT == typeof(decimal[]))
                        {
                            object[] oArr = ((Array)NEXT_FIELD.GetValue(V))?.Cast<object>().ToArray();
                            
                            for (int i = 0; i < oArr.Length; i++)
                            {
                                S_B.Append(Helper.GetFormatData(oArr[i]?.ToString(),ca.Size, fT.GetElementType() != typeof(string), fT.GetElementType() != typeof(string)));
                            }
                        }
                         else
                        {
                            object[] oArr = (Object[])NEXT_FIELD.GetValue(V);

                            for (int i = 0; i < oArr.Length; i++)
                            {
                                FieldInfo[] FIELDS = oArr[i].GetType().GetFields();
                                     FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                                foreach (FieldInfo NEXT_NEW_FIELD in FIELDS)
                                {
                                    GetWriteGenericData(oArr[i], NEXT_NEW_FIELD, ref S_B, DT_PREF);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Get object from structure reading
        //Reading Structure data from a file and returns an object

        public T GET_STRUCT_DATA<T>(Type T_Type, string FILE_PATH)
        {
            // Each non-blank line is parsed into a new object and V is overwritten each time, so
            // the object from the last non-blank line is returned; V stays null when the file has
            // no such line. If reading or parsing throws, the message is logged and whatever V
            // held from earlier lines is returned.
            object V = null;
            try
            {
                // The file is decoded with the encoding that Serializer.encoding selects, and
                // lines holding only whitespace are dropped before parsing.
                foreach (string Line in File.ReadAllLines(FILE_PATH, Encoding.GetEncoding(Serializer.encoding)).Where(line => !string.IsNullOrWhiteSpace(line)))
                {
                     V = DataStructTypes(Line, T_Type);
                     // Resetting after each line gives the next line a fresh cursor. The cursor
                     // lives on the instance, so a parse must not overlap another parse on the
                     // same instance.
                     INDEX_POSITION = -1;
                }
                return (T)V;
            }
            catch (Exception er)
            {
                Helper.WriteLog(er.Message);
            }
            return (T)V;
        }
        //Reading Structure data from a file and returns an object
        private object DataStructTypes(string Line, Type T, object O = null)
        {
            // Fills O, or a new instance of T made by its parameterless constructor, from one
            // line; recursive calls pass in the array element to fill. O is returned unchanged
            // when Line is empty, T is null or T is not a class. The header field is matched
            // case-sensitively here.
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] FIELDS = T.GetFields();
                    FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                char[] DataChar = Line.ToCharArray();

            
                Type FieldType = null;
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

                        FieldType = Serializer.GetFieldType(FIELDS[i]);
                        object[] attributes = FIELDS[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                        {
                            StructElementAttribute att = null;
                            // GetCustomAttributes already filters to StructElementAttribute, so
                            // att leaves the loop holding the last such attribute on the field.
                            foreach (Object s in attributes)
                            {
                                att = s as StructElementAttribute;
                                if (att == null)
                                    continue;
                            }
                            #region Arrays
                            if (FieldType.IsArray)  //For Array Fields
                            {
                                #region Get Array Size
                                //Variables to determine the array size
                                int Arr_Size = 0;
                                // The element count comes from Occurs when it is positive,
                                // otherwise from the field named by FieldSise, or else from a
                                // field called no_entries. Fields are filled in declaration order,
                                // so the count field must be declared before the array. Any
                                // failure, such as the named field not existing, is swallowed and
                                // leaves the count at 0; the array field is then not assigned and
                                // no characters are consumed.
                                if (att.Occurs > 0)  //Get size from an attribute
                                {
                                    Arr_Size = att.Occurs;
                                }
                                else  
                                {
                                    try //Get size from another field
                                    {
                                        if (!string.IsNullOrEmpty(att.FieldSise))
                                            //Get size from a certain field
                                            Arr_Size = Convert.ToInt32(O.GetType().GetField(att.FieldSise).GetValue(O));
                                        else
                                            //Get size from a certain field with the name "no_entries"
                                            Arr_Size = Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O));
                                    }
                                    catch { }
                                }
                                #endregion

                                //Array of special Types
                                if (FieldType.GetElementType().IsPrimitive || FieldType.GetElementType() == typeof(string))
                                {
                                    if (Arr_Size > 0)
                                    {
                                        Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                        
                                        // The first positioned read starts at the attribute's
                                        // Position; if the cursor is already positive, the array
                                        // continues from it. Example: with Position 10 and Size 4,
                                        // three elements are read at 10, 14 and 18, leaving the
                                        // cursor at 22 for the fields that follow.
                                        INDEX_POSITION = (INDEX_POSITION <= 0 ? att.Position : INDEX_POSITION);
                                        for (int el = 0; el < FIELD_ARR.Length ; el++)
                                        {
                                            FIELD_ARR.SetValue(Serializer.GetEnurableData<object>(DataChar, INDEX_POSITION, att.Size, FieldType.GetElementType(), att, FIELDS[i], false), el);
                                            INDEX_POSITION += att.Size;
                                        }
                                        // The same array instance was assigned before the loop, so
                                        // this second assignment stores the already-filled array
                                        // again.
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                    }
                                }
                                else  //With an inner structures
                                {
                                    if (Arr_Size > 0)
                                    {
                                        Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                        for (int EL = 0; EL < FIELD_ARR.Length; EL++)
                                        {
                                            // Each element is built with its public parameterless
                                            // constructor and filled by a recursive call over the
                                            // same line, which shares and advances INDEX_POSITION.
                                            object obj = FieldType.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            
                                            // While the cursor is unset, element EL starts at EL *
                                            // Size + Position, except that element 0 (or a Size of
                                            // 0) gives 0, which leaves that element's fields to
                                            // SetObjectData. Example: with Size 20 and Position 5,
                                            // element 0 gets 0 and element 1 gets 25 if the cursor
                                            // is still unset; once the cursor is positive it is
                                            // kept and elements follow one another.
                                            if (!(INDEX_POSITION > 0))
                                                INDEX_POSITION = (EL * att.Size > 0 ? (EL * att.Size) + att.Position : 0);
                                            DataStructTypes(Line, obj.GetType(), obj);
                                            FIELD_ARR.SetValue(obj, EL);
                                        }
                                    }
                                }
                            }
                            #endregion
                            else if (FieldType == typeof(DateTime))
                            {
                                // A positive cursor means a sequential read at that offset, after
                                // which the cursor advances by Size. Otherwise SetObjectData is
                                // called with offset 0, the field's placement rests on the
                                // attribute, and the cursor does not move.
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(DataChar, FieldType, O, att, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += att.Size;
                                }
                                else
                                    Serializer.SetObjectData(DataChar, FieldType, O, att, ref FIELDS[i], 0);
                            }
                            else if (FieldType.IsPrimitive || FieldType == typeof(string))
                            {
                                // Same cursor rule as for DateTime fields. Fields of any other
                                // type, such as a single nested object, keep their default value
                                // and consume no characters.
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(DataChar, FieldType, O, att, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += att.Size;
                                }
                                else
                                    Serializer.SetObjectData(DataChar, FieldType, O, att, ref FIELDS[i], 0);
                            }
                        }
                    }
                }

            }
            // Recursive callers ignore this return value because they already hold the element
            // they passed in.
            return O;
        }
        #endregion
        #region Get object from Vector Reader
        //Reading Vector data from a file and returns an object
        public T GET_VECTOR<T>(Type T_Type, string FILE_PATH, string DT_PRED = "N")
        {
            // Same line loop as GET_STRUCT_DATA, but DT_PRED is passed down to DataTypes for date
            // conversion; the object from the last non-blank line is returned.
            object V = null ;
            try
            {
                foreach (string Line in File.ReadAllLines(FILE_PATH, Encoding.GetEncoding(Serializer.encoding)).Where(line => !string.IsNullOrWhiteSpace(line)))
                {
                    V = DataTypes(Line, T_Type, DT_PRED);
                    INDEX_POSITION = -1;
                }
                return (T)V;
            }
            catch (Exception er)
            {
                Helper.WriteLog(er.Message);
            }
            return (T)V;
        }
        //Reading Vector data from a file and returns an object
        private object DataTypes(string Line, Type T, string DT_PRED, object O = null)
        {
            // Mirrors DataStructTypes; DT_PRED is forwarded to recursive calls and to the
            // SetObjectData overload used when the cursor is unset.
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] FIELDS = T.GetFields();
                    FIELDS= FIELDS.OrderBy(F => F.MetadataToken).ToArray();
                char[] DataChar = Line.ToCharArray();
                Type FieldType = null;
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

                        FieldType = Serializer.GetFieldType(FIELDS[i]);
                        object[] attributes = FIELDS[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                        if (attributes != null && attributes.Length > 0)
                        {
                            StructElementAttribute att = null;
                            foreach (Object s in attributes)
                            {
                                att = s as StructElementAttribute;
                                if (att == null)
                                    continue;
                            }

                            #region Arrays
                            if (FieldType.IsArray)  //For Array Fields
                            {
                                #region Get Array Size
                                //Variables to determine the array size
                                int Arr_Size = 0;
                                if (att.Occurs > 0)  //Get size from an attribute
                                {
                                    Arr_Size = att.Occurs;
                                }
                                else  
                                {
                                    try //Get size from another field
                                    {
                                        if (!string.IsNullOrEmpty(att.FieldSise))
                                            //Get size from a certain field
                                            Arr_Size = Convert.ToInt32(O.GetType().GetField(att.FieldSise).GetValue(O));
                                        else
                                            //Get size from a certain field with the name "no_entries"
                                            Arr_Size = Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O));
                                    }
                                    catch { }
                                }
                                #endregion

                                //Array of special Types
                                if (FieldType.GetElementType().IsPrimitive || FieldType.GetElementType() == typeof(string))
                                {
                                    if (Arr_Size > 0)
                                    {
                                        Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                        
                                        // As in DataStructTypes, the first positioned read begins
                                        // at Position. With Size 2 and five elements counted from
                                        // no_entries, the characters from Position to Position + 9
                                        // are consumed.
                                        INDEX_POSITION = (INDEX_POSITION <= 0 ? att.Position : INDEX_POSITION);
                                        for (int el = 0; el < FIELD_ARR.Length ; el++)
                                        {
                                            FIELD_ARR.SetValue(Serializer.GetEnurableData<object>(DataChar, INDEX_POSITION, att.Size, FieldType.GetElementType(), att, FIELDS[i], false), el);
                                            INDEX_POSITION += att.Size;
                                        }
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                    }
                                }
                                else  //inside structures
                                {
                                    if (Arr_Size > 0)
                                    {
                                        Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                                        FIELDS[i].SetValue(O, FIELD_ARR);
                                        for (int EL = 0; EL < FIELD_ARR.Length; EL++)
                                        {
                                            object obj = FieldType.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                            
                                            // Element start while the cursor is unset: with Size 8
                                            // and Position 3, element 0 gets 0 and element 1 gets
                                            // 11.
                                            if (!(INDEX_POSITION > 0))
                                                INDEX_POSITION = (EL * att.Size > 0 ? (EL * att.Size) + att.Position : 0);
                                            DataTypes(Line, obj.GetType(), DT_PRED, obj);
                                               FIELD_ARR.SetValue(obj, EL);
                                        }
                                    }
                                }
                            }
                            #endregion
                            else if (FieldType == typeof(DateTime))
                            {
                                // DT_PRED reaches only the non-positioned SetObjectData call;
                                // SetObjectDataByPosition is called without it.
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(DataChar, FieldType, O, att, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += att.Size;
                                }
                                else
                                    Serializer.SetObjectData(DataChar, FieldType, O, att, DT_PRED, ref FIELDS[i], 0);
                            }
                            else if (FieldType.IsPrimitive || FieldType == typeof(string))
                            {
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectDataByPosition(DataChar, FieldType, O, att, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += att.Size;
                                }
                                else
                                    Serializer.SetObjectData(DataChar, FieldType, O, att, DT_PRED, ref FIELDS[i], 0);
                            }
                        }
                    }
                }
            }
            return O;
        }
        #endregion
        #region Old Object Data Reader
        //take the object from the first line of the reading file.
        public T GET_OBJECT<T>(Type T_Type, string FILE_PATH, out string ERROR) where T : class
        {
            // ERROR is always assigned. It is empty on success or when the file has no non-blank
            // line; otherwise it holds a not-found message or the exception message, which is also
            // logged.
            ERROR = "";
            try
            {
                if (!File.Exists(FILE_PATH))
                {
                    ERROR = "*ERROR: File " + FILE_PATH + " not found...*";
                    return null;
                }
                // Only the first non-blank line is parsed, because the method returns inside the
                // loop; IS_TANDEM is false. A line longer than what the fields consume makes
                // GET_OBJECT_DATA throw, which lands in the catch and yields null.
                foreach (string line in File.ReadAllLines(FILE_PATH, System.Text.Encoding.GetEncoding(Serializer.encoding)).Where(line => !string.IsNullOrWhiteSpace(line)))
                {
                    return GET_OBJECT_DATA<T>(T_Type
                            , line.ToCharArray(), false);
                }

            }
            catch (Exception ER)
            {
                ERROR = ER.Message;
                Helper.WriteLog(ER.Message);
            }
            return null;
        }
        //Call Recursive condition Data taking process
        public T GET_OBJECT_DATA<T>(Type T_Type, char[] Data, bool IS_TANDEM = false)
        {
            object obj = null;

            try
            {
                // A new T is created with Activator.CreateInstance<T>, but the fields walked come
                // from T_Type, so T_Type must describe T. Parsing starts at offset 0, and
                // exceptions reach the caller unchanged.
                if (obj == null)
                    obj = Activator.CreateInstance<T>();

                if (obj != null)
                    return GET_OBJECT_DATA<T>(obj, T_Type, Data, 0, IS_TANDEM);

            }
            catch
            {
                throw;
            }
            return default(T);
        }
        //Take next field data
        public int GET_OBJECT_DATA(object Obj, Type FieldType, char[] Data, FieldInfo NEXT_FIELD, int INDEX_POSITION, bool IS_TANDEM=false)
        {
             // Reads one field at the explicit cursor and returns the cursor after it. No offset
             // here is derived from Position: the cursor advances by Size alone, so the Sizes of
             // the attributed fields must add up to the line layout. Fields without the attribute,
             // or of a type other than array, DateTime, primitive or string, consume nothing.
             object[] attributes = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
             if (attributes != null && attributes.Length > 0)
            {
                StructElementAttribute att = null;
                foreach (Object s in attributes)
                {
                    att = s as StructElementAttribute;
                    if (att == null)
                        continue;
                }
                #region Arrays
                if (FieldType.IsArray)  //For Array Fields
                {
                    #region Get Array Size
                    //Variables to determine the array size
                    int Arr_Size = 0;
                    // The element count follows the same Occurs, FieldSise and no_entries order as
                    // the line readers; a swallowed failure leaves 0, and then the field is
                    // skipped without consuming characters.
                    if (att.Occurs > 0)  
                        Arr_Size = att.Occurs;   //Get size from an attribute
                    else  
                    {
                        try //Get size from another field
                        {
                            if (!string.IsNullOrEmpty(att.FieldSise))    //Get size from a certain field
                                Arr_Size = Convert.ToInt32(Obj.GetType().GetField(att.FieldSise).GetValue(Obj));
                            else           //Get size from a certain field with the name "no_entries"
                                Arr_Size = Convert.ToInt32(Obj.GetType().GetField("no_entries").GetValue(Obj));
                        }
                        catch { }
                    }
                    #endregion

                    //Array of special Types
                    if (FieldType.GetElementType().IsPrimitive || FieldType.GetElementType() == typeof(string))
                    {
                        if (Arr_Size > 0)
                        {  
                            Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                            NEXT_FIELD.SetValue(Obj, FIELD_ARR);

                            // A negative cursor is clamped to 0, and each element then takes Size
                            // characters, so four elements of Size 3 starting at 7 leave the
                            // cursor at 19.
                            INDEX_POSITION = (INDEX_POSITION < 0 ? 0 : INDEX_POSITION);
                            for (int el = 0; el < FIELD_ARR.Length; el++)
                            {
                                FIELD_ARR.SetValue(Serializer.GetEnurableData<object>(Data, INDEX_POSITION, att.Size, FieldType.GetElementType(), att, NEXT_FIELD, IS_TANDEM), el);
                                INDEX_POSITION += att.Size;
                            }
                            NEXT_FIELD.SetValue(Obj, FIELD_ARR);
                        }

                    }
                    else    //With an inner structures
                    {
                        if (Arr_Size > 0)
                        {
                            Array FIELD_ARR = Array.CreateInstance(FieldType.GetElementType(), Arr_Size);
                            NEXT_FIELD.SetValue(Obj, FIELD_ARR);
                            for (int EL = 0; EL < FIELD_ARR.Length; EL++)
                            {
                                // Each element is constructed, then its public fields are read in
                                // declaration order by recursing into this method, which carries
                                // the cursor through. Inner header fields are not skipped at this
                                // level.
                                object Arr_INNER_Obj = FieldType.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
                                FieldInfo[] FIELDS_INNER = Arr_INNER_Obj.GetType().GetFields();
                                     FIELDS_INNER= FIELDS_INNER.OrderBy(F => F.MetadataToken).ToArray();
                                for (int I = 0; I < FIELDS_INNER.Length; I++)
                                {
                                    Type INNER_FieldType = Serializer.GetFieldType(FIELDS_INNER[I]);
                                    INDEX_POSITION = GET_OBJECT_DATA(Arr_INNER_Obj,INNER_FieldType, Data, FIELDS_INNER[I], INDEX_POSITION, IS_TANDEM);
                                }
                                FIELD_ARR.SetValue(Arr_INNER_Obj, EL);
                            }
                        }
                    }
                }
                #endregion
                else if (FieldType == typeof(DateTime))
                {
                    // Dates are read with IS_TANDEM false whatever the caller passed; the
                    // FieldInfo that comes back only replaces the local NEXT_FIELD.
                    NEXT_FIELD = Serializer.SetObjectDataByPosition(Data, FieldType, Obj, att, NEXT_FIELD, INDEX_POSITION, false);
                    INDEX_POSITION += att.Size;
                }
                else if (FieldType.IsPrimitive || FieldType == typeof(string))
                {
                    NEXT_FIELD = Serializer.SetObjectDataByPosition(Data, FieldType, Obj, att, NEXT_FIELD, INDEX_POSITION, IS_TANDEM);
                    INDEX_POSITION += att.Size;
                }
            }
            return INDEX_POSITION;
        }
        //Create an object and call the next level object actions
        public T GET_OBJECT_DATA<T>(object Obj, Type T_Type, char[] Data, int INDEX_POSITION, bool IS_TANDEM)
        {
            // Walks T_Type's public fields in declaration order, skipping header in any letter
            // case, and carries the cursor through each field read.
            FieldInfo[] FIELDS = T_Type.GetFields();
                 FIELDS = FIELDS.OrderBy(F => F.MetadataToken).ToArray();

            for (int i = 0; i < FIELDS.Length; i++)
            {
                Type FieldType = null;
                if (FIELDS[i].Name.ToLower() == "header")
                    continue;

                if (FIELDS[i].MemberType == MemberTypes.Field)
                {
                    FieldType = Serializer.GetFieldType(FIELDS[i]);
                    INDEX_POSITION = GET_OBJECT_DATA(Obj, FieldType, Data, FIELDS[i], INDEX_POSITION, IS_TANDEM);
                }
            }
            // After all fields the cursor must have reached the end of Data, or the leftover
            // characters throw. Example: fields of Size 5 and 10 consume 15 characters, so a
            // 20-character line throws while a 15-character one passes. A cursor beyond
            // Data.Length does not trigger this check.
            if (INDEX_POSITION < Data.Length)
                throw new ApplicationException("Received data length more then structure length!!! Name of Object : " + T_Type.Name +
                    "\r\n Index the last element : " + INDEX_POSITION.ToString() + "\r\n Length of DATA : " + Data.Length.ToString());

            // Obj is returned cast to T, so it must be an instance of T.
            return (T)Obj;
        }
        #endregion

    }
}
