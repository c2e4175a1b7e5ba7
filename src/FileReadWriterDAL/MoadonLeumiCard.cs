using System;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Text;
using StructSerializer;
using PRUtility;
using DALFactory;
namespace FileReadWriterDAL
{
    /// <summary>
    /// FileReadWriterDAL.MoadonLeumiCard implements the <see cref="IDAL.IMoadonLeumiCard"/> interface.
    /// This class Provides methods to read from and to the <i>MoadonLeumiCard</i> file.
    /// </summary>
    /// <example> 
    /// This sample shows how to call the <see cref="MoadonLeumiCard.GetMoadonLeumiCard"/> method.
    /// <code>
    /// if (!BL.Data.IO.FileHandling.MesparMoadonCalBased)
    /// {
    ///     BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3 M_LEUMI = (BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3)BL.Data.IO.Data.DataRetriever.GetMoadonLeumiCardData();
    /// }
    /// </code>
    /// </example>
    public class MoadonLeumiCard : IDAL.IMoadonLeumiCard
    {
        /// <summary>
        /// Holds the path to the <i>Generated file / Move file</i>.
        /// </summary>
        private string FILE_PATH = null;

        /// <summary>
        /// Working Directory Path.
        /// </summary>
        private string WD = null;      

        /// <summary>
        /// Initializes a instance of <see cref="MoadonLeumiCard"/> and 
        /// sets the <c>FILE_PATH</c> associated with the <i>Generated MoadonLeumiCard file</i>
        /// and <c>WD</c> by the <i>values in the application configuration file.</i>
        /// </summary>
        public MoadonLeumiCard()
        {
            try
            {
                // A missing or empty setting, or a failed configuration read, falls back to
                // "1102.txt".
                FILE_PATH = (string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["MuadonLeumiCard"])) ? "1102.txt" : System.Configuration.ConfigurationManager.AppSettings["MuadonLeumiCard"];
            }
            catch
            {
                FILE_PATH = "1102.txt";
            }

            try
            {
                WD = System.Configuration.ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                // WD may stay null, and it is passed on to Helper.GetfullPath as is.
                WD = null;
            }
        }

        /// <summary>
        /// This method gets the information from the generated MoadonLeumiCard file into an object
        /// </summary>
        /// <param name="Err">Out  param, contains an error message</param>
        /// <param name="FP">at param, contains the file path </param>
        /// <returns><see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/></returns>
        public Model.MoadonLeumiCardInfo_3_6_3 GetMoadonLeumiCard(out string Err, string FP = null)
        {
            Err = "";

            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (System.Exception ex)
                {
                    Err = ex.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                // FILE_PATH is reassigned on the instance, so later calls on this object start
                // from the result of this one.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            
            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            // This is a fresh HeaderInfo, not one read from the file, so the returned object never
            // carries file header values.
            Model.HeaderInfo hI = new Model.HeaderInfo();

            GenericData G_DATA = new GenericData();

            Type H_TYPE = null;

            DataAccess.GetAssemblyTypeMoadonLeumiCard(ref H_TYPE);

            // Returning null here leaves Err empty, which callers can check with
            // IsNullOrWhiteSpace.
            if (string.IsNullOrEmpty(FILE_PATH) || H_TYPE == null)
                return null;

            //read data from file
            Model.MoadonLeumiCardInfo_3_6_3 M_LEUMI_CARD = G_DATA.GET_OBJECT<Model.MoadonLeumiCardInfo_3_6_3>(H_TYPE, FILE_PATH, out Err);

            if (M_LEUMI_CARD != null && hI != null)
            {
                M_LEUMI_CARD.header = hI;
            
                return M_LEUMI_CARD;
            }

            return null;
        }

        /// <summary>
        /// Gets the Full file path of the given path by the users.
        /// </summary>
        /// <param name="FP">file path</param>
        /// <param name="Err">error message</param>
        private void GetFilePath(string FP, out string Err)
        {
           Err = "";

            // An empty FP leaves FILE_PATH unchanged.
            if (!string.IsNullOrEmpty(FP))
            {
                System.IO.FileAttributes? fileAttributes = null;

                try
                {
                    fileAttributes = System.IO.File.GetAttributes(FP);
                }
                catch
                {
                    fileAttributes = null;
                }

                // If the attributes cannot be read, for example because the path does not exist
                // yet, FP is taken as the file path as given. An existing path that is not a
                // directory and has a file name is also used as is.
                if (fileAttributes == null || ((fileAttributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory && !string.IsNullOrEmpty(System.IO.Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else if ((fileAttributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(System.IO.Path.GetFileName(FILE_PATH)))
                {
                    // For a directory, the current file name is kept. For example, FP "C:\out"
                    // with FILE_PATH "1102.txt" gives "C:\out\1102.txt". A directory with no file
                    // name in FILE_PATH leaves FILE_PATH unchanged.
                    FILE_PATH = System.IO.Path.Combine(FP, System.IO.Path.GetFileName(FILE_PATH));
                }
            }
        }

        /// <summary>
        /// Writes the given MoadonLeumiCardInfo  <see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/>  object the <i>MoadonLeumiCard</i> file. 
        /// </summary>
        /// <param name="m_leumi"> as <see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/> </param>
        /// <param name="FP">file path</param>
        /// <returns>bool</returns>
        public Boolean WriteMoadonLeumiCard(Model.MoadonLeumiCardInfo_3_6_3 m_leumi, string FP = null)
        {
            string err = "";
            try
            {
                if (FP != null)
                {
                    try
                    {
                        GetFilePath(FP, out err);
                    }
                    catch
                    {
                        // Rethrown so the outer catch logs the message and returns false.
                        throw;                        
                    }
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }
                
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // Passing null resolves FILE_PATH against WD again before reading the existing
                // file.
                Model.MoadonLeumiCardInfo_3_6_3 MoadonLeumiCardInfoOld = GetMoadonLeumiCard(out err, null);
                
                // A write happens when no existing record could be read, for any reason, or when
                // the existing record compares greater than m_leumi. Otherwise nothing is written
                // and the method still returns true.
                if ((MoadonLeumiCardInfoOld == null && Helper.IsFileNotExist(err)) || (MoadonLeumiCardInfoOld == null && string.IsNullOrWhiteSpace(err)) || MoadonLeumiCardInfoOld == null || MoadonLeumiCardInfoOld.CompareTo(m_leumi) > 0)
                {
                    // step 1 : get Types and assembly
                    Type H_TYPE = null;

                    DataAccess.GetAssemblyTypeMoadonLeumiCard(ref H_TYPE);

                    GenericData G_DATA = new GenericData();

                    if (H_TYPE != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        //write stream of data to file
                        return G_DATA.WriteToGenericObject<Model.MoadonLeumiCardInfo_3_6_3>(m_leumi, H_TYPE, FILE_PATH,"N");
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
        /// This method gets object from the <param name="DATA">given data </param>
        /// </summary>
        /// <param name="DATA">Data</param>
        /// <param name="IS_TANDEM"> param to know if the Data is for TANDEM.</param>
        /// <returns><see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/></returns>
        public Model.MoadonLeumiCardInfo_3_6_3 GetObject(string DATA, bool IS_TANDEM = false)
        {
            // Null, empty or whitespace-only input returns null without parsing.
            if (string.IsNullOrWhiteSpace(DATA))
                return null;

            Model.HeaderInfo hI = new Model.HeaderInfo();

            GenericData G_DATA = new GenericData();

            Type H_TYPE = null;

            Model.MoadonLeumiCardInfo_3_6_3 G_OBJECT = null;

            DataAccess.GetAssemblyTypeMoadonLeumiCard(ref H_TYPE);

            if (H_TYPE == null)
                return null;

            try
            {
                //read data
                G_OBJECT = G_DATA.GET_OBJECT_DATA<Model.MoadonLeumiCardInfo_3_6_3>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);

                if (G_OBJECT != null && hI != null)
                {
                    // The parsed header is replaced by a fresh HeaderInfo, as in
                    // GetMoadonLeumiCard.
                    G_OBJECT.header = hI;

                    return G_OBJECT;
                }

                return null;
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a parse failure returns G_OBJECT as
                // it stands, which is null if the parse did not complete.
                PRUtility.Helper.WriteLog(ex.Message);
            }

            return G_OBJECT;
        }

        /// <summary>
        /// This method gets data from the <param name="d">given object </param>
        /// </summary>
        /// <param name="d">d as Model.MoadonLeumiCardInfo_3_6_3</param>
        /// <returns>Object data as string.</returns>
        public string GetDataFromObject(Model.MoadonLeumiCardInfo_3_6_3 d)
        {
            try
            {
                Type H_TYPE = null;

                DataAccess.GetAssemblyTypeMoadonLeumiCard(ref H_TYPE);

                GenericData G_DATA = new GenericData();

                if (H_TYPE != null)
                {
                    return G_DATA.GetFromoGenericObject(d, H_TYPE, "N");
                }

                // Null means the record type could not be resolved. Exceptions are logged and also
                // return null.
                return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// This method control the  generation of the M_LEUMI_CARDInfo  
        /// by Populating values of the given object <see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/>
        /// and header <see cref="BL.Data.M_LEUMI_CARD.Model.HeaderInfo"/> fields.
        /// </summary>
        /// <returns><see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/></returns>
        public Model.MoadonLeumiCardInfo_3_6_3 GetMoadonLeumiCard1()
        {
            try
            {
                string err = "";

                Header H = new Header();

                // The header is read from FILE_PATH as it currently stands on this instance,
                // without resolving it against WD here.
                Model.HeaderInfo hI = H.GetHeader(FILE_PATH, out err);

                Model.MoadonLeumiCardInfo_3_6_3 M_LEUMI_CARD = GET_M_LEUMI_CARD();

                // Both the record and the header must be present, otherwise null is returned.
                if (M_LEUMI_CARD == null || hI == null)
                    return null;

                M_LEUMI_CARD.header = hI;

                return M_LEUMI_CARD;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method gets and writes data to the from the <i>M_LEUMI_CARD</i>  file.
        /// </summary>
        /// <param name="m_leumi"> as <see cref="BL.Data.M_LEUMI_CARD.Model.MoadonLeumiCardInfo_3_6_3"/> </param>
        /// <returns>True when write to the <i>M_LEUMI_CARD</i>  file is successfull; else otherwise.</returns>
        public Boolean WriteMoadonLeumiCard1(Model.MoadonLeumiCardInfo_3_6_3 m_leumi)
        {
            string err = "";

            if (m_leumi == null)
                return false;

            try
            {
                // The existing file is read first so that the comparison can decide whether to
                // overwrite it.
                Model.MoadonLeumiCardInfo_3_6_3 m_leumi_LOCAL = GetMoadonLeumiCard(out err, null);

                if (m_leumi_LOCAL == null || m_leumi_LOCAL.CompareTo(m_leumi) > 0)
                {
                    // step 1 : get data from the file
                    if (string.IsNullOrEmpty(FILE_PATH))
                        return false;

                    // step 2 : get Types and assembly
                    Type H_TYPE = null;

                    Assembly H_ASS = DataAccess.GetAssemblyTypeMoadonLeumiCard(ref H_TYPE);

                    StringBuilder S_B = new StringBuilder();

                    if (H_TYPE != null && H_ASS != null)
                    {
                        // The output order follows GetFields, and .NET does not guarantee that is
                        // declaration order, so the record layout depends on it.
                        FieldInfo[] FIELDS = H_TYPE.GetFields();

                        foreach (FieldInfo FIELD in FIELDS)
                        {
                            // The header field is serialized by Header, and all other fields by
                            // GetWriteMoadonLeumiCardData.
                            if (FIELD.Name == "header")
                            {
                                Header hI = new Header();

                                hI.GetWriteHeaderData(m_leumi.header, ref S_B);
                            }
                            else
                            {
                                //M_ENTRIES
                                GetWriteMoadonLeumiCardData(m_leumi, FIELD, H_ASS, H_TYPE, ref S_B);
                            }
                        }

                        //write stream of data to file
                        if (S_B != null && S_B.Length > 0)
                        {
                            return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(),Serializer.encoding);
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

            // Reached without writing when the existing record does not compare greater than
            // m_leumi.
            return true;
        }

        /// <summary>
        /// This method gets and writes data to the target data for the given data from the <i>M_LEUMI_CARD</i>  file.
        /// </summary>
        /// <param name="NEXT_FIELD">NextField</param>
        /// <param name="H_ASS">Assembly</param>
        /// <param name="H_TYPE">Type</param>
        /// <param name="S_B">StringBuilder</param>
        private void GetWriteMoadonLeumiCardData(Model.MoadonLeumiCardInfo_3_6_3 m_leumi,FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {           
            Type fieldType = Serializer.GetFieldType(NEXT_FIELD);

            object[] attrs = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);

            if (attrs != null)
            {

                StructElementAttribute attr = null;

                foreach (Attribute item in attrs)
                {
                    attr = item as StructElementAttribute;
                    if (attr == null)
                        continue;
                    
                    // Each StructElementAttribute on the field appends one formatted value. A null
                    // field value makes ToString throw, and the caller's catch logs it and returns
                    // false.
                    if (fieldType == typeof(string) || fieldType.IsPrimitive)
                    {                      
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(m_leumi).ToString(), attr.Size, true, true));
                    }//array
                    else if (fieldType.IsArray)
                    {                                                    
                        Type aType = Serializer.GetFieldType(NEXT_FIELD);

                        // Only MOADON_LEUMI[] arrays are written. Any other array type adds
                        // nothing to the output.
                        if (aType == typeof(Model.MOADON_LEUMI[]))
                        {
                            // The writer emits as many elements as ARR_M_LEUMI holds, while the
                            // reader sizes the array from No_entries. The two must agree for a
                            // written file to read back the same. A null ARR_M_LEUMI throws here.
                            for (int i = 0; i < m_leumi.ARR_M_LEUMI.Length ; i++)
                            {
                                FieldInfo[] FIELDS = m_leumi.ARR_M_LEUMI[i].GetType().GetFields();

                                foreach (FieldInfo FIELD in FIELDS)
                                {

                                    object[] attrsClass = FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);

                                    if (attrsClass != null && attrsClass.Length > 0)
                                    {
                                        foreach (Attribute itemClass in attrsClass)
                                        {
                                            StructElementAttribute attrClass = itemClass as StructElementAttribute;

                                            if (attrClass == null)
                                                continue;                       

                                            S_B.Append(Helper.GetFormatData(FIELD.GetValue(m_leumi.ARR_M_LEUMI[i]).ToString(), attrClass.Size, true, true));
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
        /// This method fill out the Object from data with help of reflection class dynamically
        /// </summary>
        /// <returns>Object that represent the <i>M_LEUMI_CARD</i> file data dynamically constructed.</returns>
        public Model.MoadonLeumiCardInfo_3_6_3 GET_M_LEUMI_CARD()
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;

            Type type = null;
            Assembly assembly = DataAccess.GetAssemblyTypeMoadonLeumiCard(ref type);
            object o = null;

            if (assembly != null && type != null)
            {
                try
                {
                    // Blank and whitespace-only lines are dropped before parsing.
                    var Lines = from line in System.IO.File.ReadAllLines(FILE_PATH)
                                where !string.IsNullOrWhiteSpace(line)
                                select line;

                    foreach (var line in Lines)
                    {
                        // Each non-blank line is parsed into a fresh object, and o is overwritten
                        // every time, so only the last non-blank line survives. An empty or
                        // all-blank file leaves o null and returns null.
                        o = GetMoadonLeumiCardTypes(line, type);
                    }

                     // If the parsed object is not MoadonLeumiCardInfo_3_6_3, this cast throws,
                     // and the catch turns that into a logged null.
                     Model.MoadonLeumiCardInfo_3_6_3 m_leumi = (Model.MoadonLeumiCardInfo_3_6_3)o;

                    return m_leumi;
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
        /// This method fill out the Object from data with help of reflection class
        /// </summary>
        /// <param name="Line">Object as string</param>
        /// <param name="T">Object Type</param>
        /// <param name="O">Object of <param name="type">given type </param> </param>
        /// <returns>object</returns>
        private object GetMoadonLeumiCardTypes(string Line, Type T, object O = null,int INDEX_POSITION=0)
        {
            // An empty line, a null type or a non-class type returns O unchanged, which may be
            // null.
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] FIELDS = T.GetFields();

                char[] DATA = Line.ToCharArray();

                Type fieldType = null;

                if (O == null)
                {
                    O = Activator.CreateInstance(T);
                }

                for (int i = 0; i < FIELDS.Length; i++)
                {
                    // The header field is skipped here. Callers set the header separately.
                    if (FIELDS[i].Name.Equals("header"))
                    {
                        continue; 
                    }

                    if (FIELDS[i].MemberType == MemberTypes.Field)
                    {
                        fieldType = Serializer.GetFieldType(FIELDS[i]);

                        // get custom attributes
                        object[] attrs = FIELDS[i].GetCustomAttributes(typeof(StructElementAttribute), false);

                        //select attr
                        if (attrs != null && attrs.Length > 0)
                        {

                            // After the loop, attr holds the last StructElementAttribute on the
                            // field, and only that one is used below.
                            StructElementAttribute attr = null;

                            foreach (Attribute item in attrs)
                            {
                                attr = item as StructElementAttribute;

                                if (attr == null)
                                    continue;
                            }

                            //arrays
                            if (fieldType.IsArray)
                            {

                                if (O != null)
                                {
                                    // Arrays are only built on the top-level type, so array fields
                                    // inside an element are left unset.
                                    if(O.GetType() == typeof(Model.MoadonLeumiCardInfo_3_6_3))
                                    {
                                        // The array length is read from No_entries on the same
                                        // object, so No_entries must already have been parsed,
                                        // which means it has to come before the array field in
                                        // GetFields order. A missing No_entries field makes
                                        // GetField return null and this line throw.
                                        Array arrM_LEUMI = Array.CreateInstance(fieldType.GetElementType(), Convert.ToInt32(O.GetType().GetField("No_entries").GetValue(O)));

                                        // The array is assigned before it is filled, and the
                                        // elements are stored into that same instance.
                                        FIELDS[i].SetValue(O, arrM_LEUMI);

                                        for (int j = 0; j < arrM_LEUMI.Length; j++)
                                        {
                                            // The element type needs a public parameterless
                                            // constructor, or GetConstructor returns null.
                                            object elem = fieldType.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new object[] { });

                                            // The offset is the element index times the Size of
                                            // the array field's own attribute, so Size is the
                                            // width of one element. For example, with Size 40,
                                            // element 2 is read starting at offset 80 in the line.
                                            INDEX_POSITION = j * attr.Size;

                                            GetMoadonLeumiCardTypes(Line, elem.GetType(), elem,INDEX_POSITION);

                                            arrM_LEUMI.SetValue(elem, j);
                                        }
                                    }
                                }
                            }//strings
                            else if (fieldType.IsPrimitive || fieldType == typeof(string))
                            {
                                //with heared
                                if (INDEX_POSITION > 0)
                                {
                                    Serializer.SetObjectData(DATA, fieldType, O, attr, ref FIELDS[i], INDEX_POSITION);
                                }
                                else
                                    Serializer.SetObjectData(DATA, fieldType, O, attr, ref FIELDS[i]);

                            }
                        }
                    }
                }
            }

            return O;
        }
                
    }
}
