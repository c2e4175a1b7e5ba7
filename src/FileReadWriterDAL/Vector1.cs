using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Model;
using IDAL;
using PRUtility;
using ModelInsideData;
using StructSerializer;
using System.IO;
using System.Configuration;


namespace FileReadWriterDAL
{
    /// <summary>
    /// Vector1 class is used to read the Binary data from Vector1 Files(1301.txt) and 
    /// convert it into VectorInfo1 object and vice-versa as per the layout of the 
    /// file using StructSerializer.
    /// Layout of the file is defined in the ModelInsideData namespace
    /// </summary>
    public class Vector1:IVector1
    {

        #region Private Members of the Class
        /// <summary>
        /// Paths are resolved into locals on each call, so unlike the Tkefim classes this value
        /// never changes after construction.
        /// </summary>
        readonly string FILE_PATH1;
        /// <summary>
        /// Variable to Hold the WorkingDirectory path of the calling process
        /// </summary>
        private string WD;

        /// <summary>
        /// Shared cursor for VectorTypes1 and its recursion. A value of -1 or 0 means fields are
        /// read sequentially through SetObjectData. A positive value is an absolute character
        /// position.
        /// </summary>
        private int indexPosition;

        #endregion

        #region Properties

        /// <summary>
        /// Property of the class to indicate the START INDEX to the data byte array(Strip2) where it should start reading
        /// </summary>
        public int INDEX_POSITION
        {

            get { return indexPosition; }
            set { indexPosition = value; }
        }
        #endregion



        #region Constructors

        /// <summary>
        /// Default constructor for the Vector1 Class. This method checks for the Filepath 
        /// specified in the configuration file. In case the File path is not specified it 
        /// takes the  coded value
        /// </summary>
        public  Vector1()
        {

            // Starts at -1 so the first line parsed by VectorTypes1 reads its top-level fields
            // sequentially.
            INDEX_POSITION = -1;//intialised to -1
            try
            {
                FILE_PATH1 = (string.IsNullOrEmpty(ConfigurationManager.AppSettings["Vector1"])) ? "1301.txt" :
                                                                        ConfigurationManager.AppSettings["Vector1"];//config file section get file path

            }
            catch 
            {

                FILE_PATH1 = "1301.txt";

            }


            try
            {
                 WD = (ConfigurationManager.AppSettings["WorkingDirectory"]);

            }
            catch
            {


                WD = null;
            }


        }

        #endregion

        #region Public Methods




        /// <summary>
        ///  Method to return VectorInfo1 Object by Reading the Binary data file into 
        ///  the Structure of VectorInfo1 Class and returns the instance variable.
        /// </summary>
        /// <returns> VectorInfo1 Object</returns>
        public VectorInfo1 GetVector1(int vector, out string Err, string FP = null)
        {

            Err = "";
            string FILE_PATH = null;

            // else get the information from Configuration File

            if (string.IsNullOrEmpty(FILE_PATH))
            {

                try
                {
                    FILE_PATH = vector == 1 ? FILE_PATH1 : FILE_PATH1;
                }
                catch
                {

                    FILE_PATH = null;

                }


            }



            // An FP value bypasses WD. Only the configured path is resolved against the working
            // directory.
            if (!string.IsNullOrEmpty(FP))
            {
                FILE_PATH = GetFilePath(FP, FILE_PATH, out Err);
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

            HeaderInfo H = new HeaderInfo();

            GenericData generic = new GenericData();
            Type H_TYPE = null;
            DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);



            // A missing layout type returns null while Err is still empty.
            if (H_TYPE == null) return null;

            VectorInfo1 V1 = generic.GET_OBJECT<VectorInfo1>(H_TYPE, FILE_PATH, out Err);


            if (V1 != null && H != null)
            {

                V1.header = H;
                return V1;

            }

            return null;
        }







        /// <summary>
        /// Method to Get the File Path from the File Path Passed 
        /// </summary>
        /// <param name="FP"></param>
        /// <returns></returns>
        private string GetFilePath(string FP, string FILE_PATH, out string Err)
        {

            Err = "";

            if (!string.IsNullOrEmpty(FP))
            {

                FileAttributes? attr = null;


                try
                {
                    attr = File.GetAttributes(FP);

                }
                catch
                {
                    attr = null;
                }


                // Reads as: attr is null, or FP is not a directory and has a file-name part.
                if (!(attr != null && ((attr & FileAttributes.Directory) == FileAttributes.Directory || string.IsNullOrEmpty(Path.GetFileName(FP)))))
                {

                    return FP;
                }
                else if (attr != null && (attr & FileAttributes.Directory) == FileAttributes.Directory && (!string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                {
                    return Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }
            }

            return string.Empty;
        }



        /// <summary>
        /// Method to Write VectorInfo1 Object to the file specified either from the
        /// argument or from the Configuration File. 
        /// Steps:-
        /// 1.) Checks if file path specified or not. if not then get the path form the configuration file
        /// 2.)First it reads the previous VectorInfo1 Object from the file
        /// 3.) Compare with the incomming object
        /// 4.) if new then call the generic write method with the CRC status "N" and 
        ///     the file path, to rewrite the VectorInfo1 file.
        /// </summary>
        /// <param name="V1">VectorInfo1 Object to write</param>
        /// <returns>true if operation successful, otherwise false</returns>
        public bool WriteToVector1(VectorInfo1 V1, int vector, string FP = null)
        {

            string Err = "";

            if (V1 == null) return false;

            // check if File path is specified or get from the configuration file

            string FILE_PATH = null;

            {
                // else get the information from Configuration File

                if (string.IsNullOrEmpty(FILE_PATH))
                {

                    try
                    {
                        FILE_PATH = vector == 1 ? FILE_PATH1 : FILE_PATH1;
                    }
                    catch
                    {
                        FILE_PATH = null;

                    }


                }


            }


            try
            {



                if (!string.IsNullOrEmpty(FP))
                {
                    FILE_PATH = GetFilePath(FP, FILE_PATH, out Err);
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }



                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }


                //to compare with the incomming object, read the file
                VectorInfo1 V = GetVector1(vector, out Err, FP);
                // Any null read triggers a write. A successful read triggers a write only when the
                // stored object compares greater than V1.
                if ((V == null && Helper.IsFileNotExist(Err)) ||
                       (V == null && string.IsNullOrWhiteSpace(Err)) || (V == null || V.CompareTo(V1) > 0))
                {

                    Type H_TYPE = null;
                    DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);

                    GenericData generic = new GenericData();


                    // set the H.CRC_STATUS="N" so that it forces the write method to re-calculate CRC and update file


                    if (H_TYPE != null && !string.IsNullOrEmpty(FILE_PATH))
                    {


                        return generic.WriteToGenericObject(V1, H_TYPE, FILE_PATH, "N");

                    }
                    return false;

                }

            }
            catch (Exception e)
            {

                //for e.g. any error while writing..then write to logfile and throw it to the caller
                Helper.WriteLog(e.Message);
                throw;

            }

            // The stored object does not compare greater, so nothing is written but the call still
            // succeeds.
            return true;
        }

        /// <summary>
        /// This method writes a VectorInfo1 object to the file named in the configuration file.
        /// It reads the data present in the file and, if the data requested to write is newer,
        /// formats each field of the object as a string and writes it to the file.
        /// </summary>
        /// <param name="V1">VectorInfo1 Data object</param>
        /// <returns>true if written without errors else false</returns>
        public bool WriteToVector2(VectorInfo1 V1, int vector)
        {

            if (V1 == null) return false;

            string Err = "";


            try
            {

                VectorInfo1 V = GetVector1(vector,out Err);

                if (V == null || V.CompareTo(V1) > 0)
                {

                    Type H_TYPE = null;
                    Assembly ASS = DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);

                    StringBuilder SB = new StringBuilder();


                    // An empty StringBuilder also falls through to false, so nothing is written.
                    if (H_TYPE != null && ASS != null)
                    {


                        FieldInfo[] FLDS = H_TYPE.GetFields();


                        // provide the formating to each member variable before writing to the string
                        foreach (var NEXT_FIELD in FLDS)
                        {

                            if (NEXT_FIELD.Name == "header")
                            {

                                Header H1 = new Header();

                                H1.GetWriteHeaderData(V1.header, ref SB);

                            }
                            else
                            {

                                GetWriteVectorData(V1, NEXT_FIELD, ASS, H_TYPE, ref SB);

                            }
                        }

                        // insert Underlying string into the file
                        if (SB != null && SB.Length > 0)
                            return Helper.WriteDataToFiles(Helper.GetfullPath(vector == 1 ? FILE_PATH1 : FILE_PATH1, WD), SB.ToString(), Serializer.encoding);
                    }


                    return false;
                }

            }
            catch (Exception e)
            {

                //for e.g. any error while writing..then write to logfile and return false to the caller
                Helper.WriteLog(e.Message);
                return false;
            }



            return true;
        }

        /// <summary>
        /// Method to get VectorInfo1 Object from the data recieved.
        /// The structure is read from the data and the VectorInfo1 Object is constructed
        /// and returned.
        /// </summary>
        /// <param name="DATA"></param>
        /// <returns></returns>
        public VectorInfo1 GetObject(string DATA, bool IS_TANDEM = false)
        {

            if (string.IsNullOrWhiteSpace(DATA)) return null;


            // read the underlying header bytes to populate the CRC,SRC verified
            HeaderInfo H = new HeaderInfo();

            GenericData generic = new GenericData();
            Type H_TYPE = null;
            VectorInfo1 V1 = null;

            DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);

            if (H_TYPE == null) return null;



            try
            {
                V1 = generic.GET_OBJECT_DATA<VectorInfo1>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);

                if (V1 != null && H != null)
                {

                    V1.header = H;
                    return V1;

                }

                else
                    return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
            }


            // Reached only after a logged exception. V1 is then still null unless the parse itself
            // returned before the throw.
            return V1;



        }



        /// <summary>
        /// Method to get the String Representation of the VectorInfo1 Object
        /// Calls the generic GetFromoGenericObject Method passing the Type of the
        /// layout which will convert the Object into string and returns 
        /// it back to the caller
        /// </summary>
        /// <param name="D"></param>
        /// <returns></returns>
        public String GetDataFromObject(VectorInfo1 d)
        {
            try
            {
                Type H_TYPE = null;



                DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);

                GenericData generic = new GenericData();

                if (H_TYPE != null)
                {

                    return generic.GetFromoGenericObject<VectorInfo1>(d, H_TYPE, "N");


                }

                else
                    return null;
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                return null;
            }


        }

        #region Private Methods



        /// <summary>
        /// This Private Method gets the Decimal and Integer Values from the String Object and formats accordingly to the
        /// SString as required bby the Vector Layout
        /// Initially The Method Handles the Overall Level
        /// Then Based on the Section Number which is based on the Alternative Stripts The Sectionwise 
        /// These formated variables are then added to the formation of String Represenattion of Vector 2 Output.
        /// 
        /// </summary>
        /// <param name="V"></param>
        /// <param name="NEXT_FIELD"></param>
        /// <param name="H_ASS"></param>
        /// <param name="H_TYPE"></param>
        /// <param name="S_B"></param>
        private void GetWriteVectorData(VectorInfo1 V, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {


            //Get the field type of the field
            Type H = Serializer.GetFieldType(NEXT_FIELD);



            object[] Attr = NEXT_FIELD.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);

            // GetCustomAttributes returns an empty array, not null, for a field without the
            // attribute, so such fields add nothing.
            if (Attr != null)
            {


                foreach (Attribute T in Attr)
                {


                    StructElementAttribute SEL = T as StructElementAttribute;

                    if (SEL == null) continue;



                    // check if Current field type is String or primitive then append its formatted value

                    if (H == typeof(string) || H.IsPrimitive)
                    {
                        S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(V).ToString(), SEL.Size, true, true));


                    }
                    else if (H.IsArray)
                    {
                        // The cast to object[] requires an array of a reference type. An array of
                        // structs or primitives throws InvalidCastException here.
                        object[] arrays = (object[])NEXT_FIELD.GetValue(V);


                        for (Int32 Index = 0; Index < arrays.Length; Index++)
                        {

                            FieldInfo[] FI = arrays.GetValue(Index).GetType().GetFields();


                            foreach (FieldInfo NEXT_FI in FI)
                            {
                                Type H1 = Serializer.GetFieldType(NEXT_FI);



                                object[] Attr1 = NEXT_FI.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);

                                if (Attr1 != null && Attr1.Length > 0)
                                {

                                    foreach (Attribute T1 in Attr1)
                                    {


                                        StructElementAttribute SEL1 = T1 as StructElementAttribute;

                                        if (SEL1 == null) continue;

                                        if (H1.IsArray) continue;


                                        S_B.Append(Helper.GetFormatData(NEXT_FI.GetValue(arrays.GetValue(Index)).ToString(), SEL1.Size, true, true));



                                    }
                                }

                            }
                        }

                    }



                }





            }
        }


        #endregion

        #endregion


        /// <summary>
        /// Each non-blank line is parsed into a new object, and only the last line's object is
        /// returned. An empty or blank-only file gives null, and so does a logged exception.
        /// </summary>
        public VectorInfo1 GET_VECTOR(int vector)
        {
            Type H_TYPE = null;
            Assembly ASS = DALFactory.DataAccess.GetAssemblyTypeVectorInfo1(ref H_TYPE);

            Object T = null;
            if (ASS != null && H_TYPE != null)
            {
                try
                {
                    var obj = (from line in File.ReadAllLines(Helper.GetfullPath(vector == 1 ? FILE_PATH1 : FILE_PATH1, WD), Encoding.GetEncoding(Serializer.encoding))
                               where !string.IsNullOrWhiteSpace(line)
                               select line);



                    foreach (string S in obj)
                    {

                        T = VectorTypes1(S.ToString(), H_TYPE, null);
                        // Resets the cursor so the next line starts with sequential reads again.
                        INDEX_POSITION = -1;

                    }

                    return (VectorInfo1)T;
                }
                catch (Exception e)
                {
                    Helper.WriteLog(e.Message);
                }

            }

            return null;
        }


        /// <summary>
        /// Recursively fills O from one line. Array elements are filled by a call with the element
        /// instance, and the header field is never read.
        /// </summary>
        private Object VectorTypes1(string Line, Type T, Object O = null)
        {

            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {



                FieldInfo[] FLDS = T.GetFields();


                char[] CH = Line.ToCharArray();


                Type H = null;


                if (O == null)
                {

                    O = Activator.CreateInstance(T);


                }



                for (int i = 0; i < FLDS.Length; i++)
                {

                    if (FLDS[i].Name == "header") continue;

                    if (FLDS[i].MemberType == MemberTypes.Field)
                    {

                        H = Serializer.GetFieldType(FLDS[i]);

                        object[] Attrb1 = FLDS[i].GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);

                        if (Attrb1 != null && Attrb1.Length > 0)
                        {


                            // Only StructElementAttribute instances are requested, so after the
                            // loop N_S is the last one found and is not null.
                            StructElementAttribute N_S = null;

                            foreach (Attribute T_Attrb1 in Attrb1)
                            {


                                N_S = T_Attrb1 as StructElementAttribute;

                                if (N_S == null) continue;



                            }


                            if (H.IsArray)
                            {

                                // The array length comes from the no_entries field of the object
                                // being filled. That field must exist and must be read earlier in
                                // the same line; otherwise GetField returns null and this throws.
                                var arr = Array.CreateInstance(H.GetElementType(), Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)));


                                FLDS[i].SetValue(O, arr);


                                for (Int32 j = 0; j < arr.Length; j++)
                                {
                                    var T1 = H.GetElementType().GetConstructor(Type.EmptyTypes).Invoke(new Object[0]);
                                    // The element stride is the array field's Size, offset by its
                                    // Position. For example, with Size 20 and Position 35: j = 0
                                    // gives 0 (sequential read), j = 1 gives 55 and j = 2 gives
                                    // 75.
                                    INDEX_POSITION = (j * N_S.Size > 0) ? (j * N_S.Size) + N_S.Position : 0;
                                    T1 = VectorTypes1(Line, T1.GetType(), T1);

                                    arr.SetValue(T1, j);

                                }



                            }
                            else if (H.IsPrimitive || H == typeof(string))
                            {

                                // In positional mode the cursor advances by each field's Size, so
                                // element fields must be laid out contiguously.
                                if (INDEX_POSITION > 0)
                                {

                                    Serializer.SetObjectDataByPosition(CH, H, O, N_S, ref FLDS[i], INDEX_POSITION);
                                    INDEX_POSITION = INDEX_POSITION + N_S.Size;
                                }
                                else
                                    // this is to increment the index to match with the FieldInfo Type of field to the DATA EXTRACT
                                    Serializer.SetObjectData(CH, H, O, N_S, ref FLDS[i]);
                            }

                        }
                    }


                }





            }
            return O;
        }
    }
}
