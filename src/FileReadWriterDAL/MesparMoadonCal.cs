using System;
using System.Reflection;
using System.IO;
using System.Linq;

using StructSerializer;
using PRUtility;
using DALFactory;

namespace FileReadWriterDAL
{
    /// <summary>
    /// FileReadWriterDAL.MesparMoadonCal implements the <see cref="IDAL.IMesparMoadonCal"/> interface.
    /// This class Provides methods to read from and to the <i>MesparMoadonCal</i> file.
    /// </summary>
    /// <example> 
    /// This sample shows how to call the <see cref="MesparMoadonCal.GetMesparMoadonCal"/> method.
    /// <code>
    /// if (!BL.Data.IO.FileHandling.MesparMoadonCalBased)
    /// {
    ///     BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4 MM = (BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4)BL.Data.IO.Data.DataRetriever.GetMesparMoadonCalData();
    /// }
    /// </code>
    /// </example>
    public class MesparMoadonCal : IDAL.IMesparMoadonCal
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
        /// Holds the position of  a byte where the read start the next line.
        /// </summary>
        private int indexPosition ;

        /// <summary>
        ///  Gets and sets value of the index position.
        /// </summary>
        public int INDEX_POSITION
        {
            // MesparMoadonCalTypes has a parameter of the same name that hides this property, so
            // parsing neither reads nor sets it.
            get { return indexPosition; }
            set { indexPosition = value; }
        }

        /// <summary>
        /// Initializes a instance of <see cref="MesparMoadonCal"/> and 
        /// sets the <c>FILE_PATH</c> associated with the <i>Generated MesparMoadonCal file</i>
        /// and <c>WD</c> by the <i>values in the application configuration file.</i>
        /// </summary>
        public MesparMoadonCal()
        {
            try
            {
                // A missing or empty setting falls back to "1103.txt". The catch covers a
                // configuration file that fails to load.
                FILE_PATH = (string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["MesparMoadonCal"])) ? "1103.txt" : System.Configuration.ConfigurationManager.AppSettings["MesparMoadonCal"];                              
            }
            catch
            {
                FILE_PATH = "1103.txt";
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
        /// This method control the  generation of the MesparMoadonCalInfo  
        /// by Populating values of the given object <see cref="BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4"/>
        /// and header <see cref="BL.Data.MesparMoadonCal.Model.HeaderInfo"/> fields.
        /// </summary>
        /// <returns><see cref="BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4"/></returns>
        public Model.MesparMoadonCalInfo_3_6_4 GetMesparMoadonCal1()
        {
            // Uses FILE_PATH as it stands, without resolving it against WD. A relative default is
            // therefore taken relative to the process's current directory, unless an earlier call
            // resolved it.
            try
            {
                Model.HeaderInfo hI = new Model.HeaderInfo();

                Model.MesparMoadonCalInfo_3_6_4 M_MOADON_CAL = GET_M_MOADON_CAL();

                if (M_MOADON_CAL == null || hI == null)
                    return null;

                // header is always a new, empty HeaderInfo, because the line parse skips the
                // header field.
                M_MOADON_CAL.header = hI;

                return M_MOADON_CAL;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method gets the information from the generated MesparMoadonCal file into an object
        /// </summary>
        /// <param name="Err">Out  param, contains an error message</param>
        /// <param name="FP">at param, contains the file path </param>
        /// <returns><see cref="BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4"/></returns>
        public Model.MesparMoadonCalInfo_3_6_4 GetMesparMoadonCal(out string Err, string FP = null)
        {
            Err = "";

            // Only null selects the default path. An empty FP goes to GetFilePath, which ignores
            // it, leaving FILE_PATH unresolved.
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
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }
            
            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            //header

            Model.HeaderInfo hI = new Model.HeaderInfo();

            GenericData G_DATA = new GenericData();

            Type H_TYPE = null;

            DataAccess.GetAssemblyTypeMesparMoadonCal(ref H_TYPE);

            if (string.IsNullOrEmpty(FILE_PATH) || H_TYPE == null)
                return null;

            //read data from file
            Model.MesparMoadonCalInfo_3_6_4 M_MOADON_CAL = G_DATA.GET_OBJECT<Model.MesparMoadonCalInfo_3_6_4>(H_TYPE, FILE_PATH, out Err);
            
            if (M_MOADON_CAL != null && hI != null)
            {
                // Replaces any header GET_OBJECT produced with a new, empty HeaderInfo.
                M_MOADON_CAL.header = hI;

                return M_MOADON_CAL;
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

                // An existing directory FP changes FILE_PATH only when FILE_PATH already has a
                // file name. There is no default name here, unlike JENR.GetFilePath; otherwise
                // FILE_PATH is left as it was.
                if (fileAttributes == null || ((fileAttributes & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory && !string.IsNullOrEmpty(System.IO.Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else if ((fileAttributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory && !string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(System.IO.Path.GetFileName(FILE_PATH)))
                {
                    FILE_PATH = System.IO.Path.Combine(FP, System.IO.Path.GetFileName(FILE_PATH));
                }
            }

        }

        /// <summary>
        /// Writes the given MesparMoadonCalInfo <see cref="BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4"/> object the <i>MesparMoadonCal</i> file. 
        /// </summary>
        /// <param name="m_cal">MesparMoadonCalInfo</param>
        /// <param name="FP">file path</param>
        /// <returns>bool</returns>
        public Boolean WriteToMesparMoadonCal(Model.MesparMoadonCalInfo_3_6_4 m_cal, string FP = null)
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
                
                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // With no FP this re-resolves FILE_PATH against WD and reads the record currently
                // stored there.
                Model.MesparMoadonCalInfo_3_6_4 MesparMoadonCalOld = GetMesparMoadonCal(out Err);

                // In effect this writes whenever the current record is null, whatever Err says, or
                // compares greater than m_cal. Otherwise it returns true without writing.
                if ((MesparMoadonCalOld == null && Helper.IsFileNotExist(Err)) || (MesparMoadonCalOld == null && string.IsNullOrWhiteSpace(Err)) || MesparMoadonCalOld == null || MesparMoadonCalOld.CompareTo(m_cal) > 0)
                {
                    // step 1 : get Types and assembly
                    Type H_TYPE = null;

                    DataAccess.GetAssemblyTypeMesparMoadonCal(ref H_TYPE);               
                    
                    GenericData G_DATA = new GenericData();      

                    if (H_TYPE != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        //write stream of data to file
                        return G_DATA.WriteToGenericObject<Model.MesparMoadonCalInfo_3_6_4>(m_cal, H_TYPE, FILE_PATH,"N");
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
        /// <returns><see cref="BL.Data.MesparMoadonCal.Model.MesparMoadonCalInfo_3_6_4"/></returns>
        public Model.MesparMoadonCalInfo_3_6_4 GetObject(string DATA, bool IS_TANDEM = false)
        {
            // Whitespace-only input returns null. Parse exceptions are logged and give null. A
            // parsed object always gets a new, empty HeaderInfo.
            if (string.IsNullOrWhiteSpace(DATA))
                return null;

            Model.HeaderInfo hI = new Model.HeaderInfo();

            GenericData G_DATA = new GenericData();

            Type H_TYPE = null;

            Model.MesparMoadonCalInfo_3_6_4 G_OBJECT = null;

            DataAccess.GetAssemblyTypeMesparMoadonCal(ref H_TYPE);

            if (H_TYPE == null)
                return null;

            try
            {
                //read data
                G_OBJECT = G_DATA.GET_OBJECT_DATA<Model.MesparMoadonCalInfo_3_6_4>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);

                if (G_OBJECT != null && hI != null)
                {
                    G_OBJECT.header = hI;
                }
            }
            catch (Exception ex)
            {
               PRUtility.Helper.WriteLog(ex.Message);
            }

            return G_OBJECT;
        }

        /// <summary>
        /// This method gets data from the <param name="d">given object </param>
        /// </summary>
        /// <param name="d">d as Model.MesparMoadonCalInfo_3_6_4</param>
        /// <returns>Object data as string.</returns>
        public string GetDataFromObject(Model.MesparMoadonCalInfo_3_6_4 d)
        {
            try
            {
                Type H_TYPE = null;

                DataAccess.GetAssemblyTypeMesparMoadonCal(ref H_TYPE);

                GenericData G_DATA = new GenericData();

                if (H_TYPE != null)
                {
                    return G_DATA.GetFromoGenericObject(d, H_TYPE, "N");
                }

                return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// This method fill out the Object from data with help of reflection class dynamically
        /// </summary>
        /// <returns>Object that represent the <i>MesparMoadonCal</i> file data dynamically constructed.</returns>
        private Model.MesparMoadonCalInfo_3_6_4 GET_M_MOADON_CAL()
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;

            Type type = null;
            Assembly assembly = DataAccess.GetAssemblyTypeMesparMoadonCal(ref type);
            object o = null;

            if (assembly != null && type != null)
            {
                try
                {
                    // Each nonblank line is parsed into a fresh object and only the last one is
                    // kept, so a file without such lines returns null. Read errors and a failing
                    // cast are logged and give null.
                    var Lines = from line in System.IO.File.ReadAllLines(FILE_PATH)
                                where !string.IsNullOrWhiteSpace(line)
                                select line;

                    foreach (var line in Lines)
                    {
                        o = MesparMoadonCalTypes(line, type); 
                    }

                    Model.MesparMoadonCalInfo_3_6_4 mesparMoadonCalInfo = (Model.MesparMoadonCalInfo_3_6_4)o;
                  
                    return mesparMoadonCalInfo;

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
        private object MesparMoadonCalTypes(string Line, Type T, object O = null, int INDEX_POSITION = 0)
        {
            // On an empty Line, or a null or non-class T, O comes back unchanged.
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
                    // header is never read from the line; callers attach a new HeaderInfo
                    // afterwards.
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

                            StructElementAttribute attr = null;

                       
                            // Leaves attr as the last StructElementAttribute on the field.
                            // GetCustomAttributes was filtered by that type, so none is null here.
                            foreach (Attribute item in attrs)
                            {
                                attr = item as StructElementAttribute;

                                if (attr == null)
                                    continue;
                            }

                            //arrays
                            if (fieldType.IsArray)
                            {
                                if (fieldType.GetElementType().IsPrimitive ||
                                fieldType.GetElementType() == typeof(string) ||
                                fieldType.GetElementType().IsEnum)
                                {
                                    // The count comes from O's public no_entries field. That field
                                    // must come earlier in GetFields order and already be set; an
                                    // unset count gives an empty array.
                                    Array c = Array.CreateInstance(fieldType.GetElementType(), Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));

                                    // INDEX_POSITION is the parameter here. 0 means start at the
                                    // field's own Position; any other value continues from the
                                    // caller's cursor. Example: Position 10, Size 4, no_entries 3
                                    // reads at 10, 14 and 18 and leaves j at 22.
                                    int j = ((INDEX_POSITION == 0) ? attr.Position : INDEX_POSITION);

                                    // After the loop, j is the first position past the array. It
                                    // is stored in O's IndexPosirion property, which O's type must
                                    // declare.
                                    for (int k = 0; k < c.Length; k++)
                                    {
                                        c.SetValue(Serializer.GetEnurableData(DATA, j, attr.Size), k);

                                        j += attr.Size;
                                    }
                            
                                    //set 
                                    FIELDS[i].SetValue(O, c);

                                    //set InexPosition property
                                    O.GetType().GetProperty("IndexPosirion").SetValue(O, j, null);

                                }
                                else
                                {

                                    //set values                                   
                                    if(O != null)
                                    {
                                        // Arrays of non-primitive elements are built only on the
                                        // top-level MesparMoadonCalInfo_3_6_4. Their length comes
                                        // from its No_brands field, which must already be set.
                                        if(O.GetType() == typeof(Model.MesparMoadonCalInfo_3_6_4))
                                        {
                                                Array brand = Array.CreateInstance(fieldType.GetElementType(), Convert.ToInt32(O.GetType().GetField("No_brands").GetValue(O)));

                                                // The array is attached before it is filled, so
                                                // brand_clubs, read below, already exposes the
                                                // elements parsed so far.
                                                FIELDS[i].SetValue(O, brand);

                                                for (int k = 0; k < brand.Length; k++)
                                                {
                                                    object elem = fieldType.GetElementType().GetConstructor(System.Type.EmptyTypes).Invoke(new object[] { });

                                                    // Element k starts where element k-1's parse ended;
                                                    // e.g. element 0 ending at IndexPosirion 50 makes
                                                    // element 1 start at 50. Element 0 starts at this
                                                    // call's INDEX_POSITION. This reads brand_clubs, so
                                                    // it assumes this field is brand_clubs of type
                                                    // BrandClubs[].
                                                    if(k > 0)
                                                    {
                                                        Model.BrandClubs[] tmpBrand = (Model.BrandClubs[])O.GetType().GetField("brand_clubs").GetValue(O);
                                                        if(tmpBrand != null && tmpBrand.Length > 0)
                                                        {
                                                            INDEX_POSITION = tmpBrand[k-1].IndexPosirion;
                                                        }                                                        
                                                    }

                                                    // Each element is parsed from the same Line.
                                                    // INDEX_POSITION is passed by value, so an element's
                                                    // cursor moves come back only through its
                                                    // IndexPosirion.
                                                    MesparMoadonCalTypes(Line, elem.GetType(), elem, INDEX_POSITION);

                                                    brand.SetValue(elem, k);
                                                }
                                        }                                                  
                                    }                             

                                }
                            }//strings
                            else if (fieldType.IsPrimitive || fieldType == typeof(string))
                            {
                                //with heared
                                if(INDEX_POSITION > 0)
                                {
                                    // With a cursor set, scalars are read back to back from it
                                    // rather than at their own Position. The advance below is
                                    // local to this call.
                                    Serializer.SetObjectDataByPosition(DATA, fieldType, O, attr, ref FIELDS[i], INDEX_POSITION);
                                    INDEX_POSITION += attr.Size ;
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
