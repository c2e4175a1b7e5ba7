using Model;
using ModelInsideData;
using StructSerializer;
using System;
using System.Reflection;
using System.Configuration;
using PRUtility;
using System.IO;
using IDAL;


namespace FileReadWriterDAL
{
    /// <summary>
    /// This is the Vector_5_11 Class which defines all the methods/attributes to convert the Vector Binary Data to the Respective Object and
    /// Vice Versa
    /// </summary>
    public class Vector_5_11:IVector_5_11
    {


        /// <summary>
        /// Vector files variables which will be getting either from config file or default values from constructor
        /// </summary>
        private String FILE_PATH;
        /// <summary>
        /// Variable to Hold the WorkingDirectory path of the calling process
        /// </summary>
        private String WD;

        private int indexPosition;

        /// <summary>
        /// Property of the class to indicate the START INDEX to the data byte array(Strip2) where it should start reading
        /// </summary>
        public int INDEX_POSITION
        {

            get { return indexPosition; }
            set { indexPosition = value; }
        }



        /// <summary>
        /// Default constructor for the Vector_5_11 Class. This method checks for the Filepath specified in the configuration file. In case the File path is not specified it takes the 
        /// coded value
        /// </summary>

        public Vector_5_11()
        {
            INDEX_POSITION = -1;//intialised to -1
            try
            {
                // A missing "Vector11" key makes AppSettings return null, so "1311.txt" is used.
                // The catch gives the same default if the configuration cannot be read.
                FILE_PATH = (string.IsNullOrEmpty(ConfigurationManager.AppSettings["Vector11"])) ? "1311.txt" :
                                                                        ConfigurationManager.AppSettings["Vector11"];//config file section get file path

            }
            catch
            {

                FILE_PATH = "1311.txt";

            }

            try
            {
                // WD stays null when the key is absent; it is only used as the base for
                // Helper.GetfullPath.
                WD = (ConfigurationManager.AppSettings["WorkingDirectory"]);

            }
            catch
            {


                WD = null;
            }


        }






        /// <summary>
        /// Method to Get the VectorInfo_5_11 Object From the file specified either from the argument or from the configuration file
        /// 1.) checks if file path specified or not. if not then get the path form the configuration file
        /// 2.) Read the file Reads the Structure Using the StructSerializer Static Library
        /// </summary>
        /// <returns>VectorInfo_5_11 Object or null in case of any error</returns>
        public VectorInfo_5_11 GetVector_5_11(out String Err, String FP = null)
        {

            Err = "";
            // An empty FP is treated like null and falls back to the stored FILE_PATH. FILE_PATH
            // is an instance field rewritten by every call, so a path passed once stays in effect
            // for later calls on the same instance that omit FP.
            if (!String.IsNullOrEmpty(FP))
            {
                // Exceptions from GetFilePath are not caught here and reach the caller.
                GetFilePath(FP, out Err);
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

            HeaderInfo H = new HeaderInfo();

            GenericData Generic = new GenericData();
            Type H_TYPE = null;

            DALFactory.DataAccess.GetAssemblyTypeVector11(ref H_TYPE);


            // Only the H_TYPE test can fail here. A missing layout type returns null with Err left
            // as path resolution set it, usually empty.
            if ((String.IsNullOrEmpty(FILE_PATH)) || (H_TYPE == null)) return null;


            VectorInfo_5_11 V11 = Generic.GET_OBJECT<VectorInfo_5_11>(H_TYPE, FILE_PATH, out Err);

            // H is never null, so this tests only V11. A returned object always carries a fresh
            // HeaderInfo.
            if (V11 != null && H != null)
            {

                V11.header = H;
                return V11;

            }

            return null;
        }







        /// <summary>
        /// This Method gets the File Path from the File Path that has been Passed to the Method. This Method is Called by the Methods GetVector_5_11 and WriteToVectorInfo_5_11
        /// </summary>
        /// <param name="FP"></param>
        private void GetFilePath(string FP, out String Err)
        {


            Err = "";

            if (!String.IsNullOrEmpty(FP))
            {
                // attr stays null when the path cannot be read, for example when it does not exist
                // yet. Such a path is then taken as the full file name, so a file that does not
                // exist yet can still be named directly.
                FileAttributes? attr = null;


                try
                {
                    attr = File.GetAttributes(FP);

                }
                catch
                {
                    attr = null;
                }

                // If it is not a valid Directory Path then ignore and consider the Passed String as Complete Path including File Name
                if (!(attr != null && ((attr & FileAttributes.Directory) == FileAttributes.Directory || String.IsNullOrEmpty(Path.GetFileName(FP)))))
                {

                    // Example: FP "C:\Data" being an existing directory while FILE_PATH ends in
                    // "1311.txt" goes to the next branch and gives "C:\Data\1311.txt".
                    FILE_PATH = FP;
                }
                else if (attr != null && (attr & FileAttributes.Directory) == FileAttributes.Directory && (!String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                {
                    // in this case the file path is of folder structure only where rest of the path comes from the configuration file
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                } // if the file path sent by the caller does not consists of both folder as well as a valid file name it will read/write to a file named as Data.txt to the 
                //directory specified

                else
                {

                    // Example: FP "C:\Data" as an existing directory with an empty FILE_PATH gives
                    // "C:\Data\Data.txt".
                    FILE_PATH = Path.Combine(FP, "Data.txt");

                }


            }



        }





        /// <summary>
        /// Method to Write VectorInfo_5_11 Object to the file specified either from the
        /// argument or from the Configuration File. 
        /// Steps:-
        /// 1.) Checks if file path specified or not. if not then get the path form the configuration file
        /// 2.)First it reads the previous VectorInfo_5_11 Object from the file
        /// 3.) Compare with the incomming object
        /// 4.) if new then call the generic write method with the CRC status "N" and 
        ///     the file path, to rewrite the VectorInfo_5_11 file.
        /// </summary>
        /// <param name="V11"></param>
        /// <returns></returns>
        public bool WriteToVectorInfo_5_11(VectorInfo_5_11 V11, String FP = null)
        {
            // A null object is rejected before any path is resolved, so FILE_PATH is left
            // unchanged.
            if (V11 == null) return false;



            string Err = "";
            try
            {


                if (!String.IsNullOrEmpty(FP))
                {
                    GetFilePath(FP, out Err);
                }
                else
                {
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
                }



                if (String.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }




                //to compare with the incomming object, read the file
                VectorInfo_5_11 V = GetVector_5_11(out Err);

                // Only the last clause decides, since it already covers V == null. The file is
                // written when nothing could be read or when the stored object compares greater
                // than V11. Otherwise nothing is written and the method returns true. The read
                // above is called without FP, so it passes the FILE_PATH just resolved through
                // Helper.GetfullPath again.
                if ((V == null && Helper.IsFileNotExist(Err)) ||
               (V == null && String.IsNullOrWhiteSpace(Err)) || (V == null || V.CompareTo(V11) > 0))
                {

                    Type H_TYPE = null;
                    DALFactory.DataAccess.GetAssemblyTypeVector11(ref H_TYPE);
                    GenericData Generic = new GenericData();

                    // set the H.CRC_STATUS="N" so that it forces the write method to re-calculate CRC and update file


                    if (H_TYPE != null && !String.IsNullOrEmpty(FILE_PATH))
                    {


                        return Generic.WriteToGenericObject(V11, H_TYPE, FILE_PATH, "N");

                    }
                    return false;

                }
            }
            catch (Exception e)
            {
                Helper.WriteLog(e.Message);
                // Failures, including the missing-path exception above, are logged and rethrown
                // rather than turned into false.
                throw;
            }

            // Reached only when no write was needed.
            return true;
        }




        /// <summary>
        /// Method to get VectorInfo_5_11 Object from the data recieved.
        /// The structure is read from the data and the VectorInfo_5_11 Object is constructed
        /// and returned.
        /// </summary>
        /// <param name="DATA"></param>
        /// <returns>VectorInfo_5_11 Object Or Null</returns>
        public VectorInfo_5_11 GetObject(String DATA, bool IS_TANDEM = false)
        {

            // Null, empty or whitespace-only input returns null before the layout type is looked
            // up.
            if (String.IsNullOrWhiteSpace(DATA)) return null;


            // read the underlying header bytes to populate the CRC,SRC verified
            HeaderInfo H = new HeaderInfo();

            GenericData Generic = new GenericData();
            Type H_TYPE = null;
            VectorInfo_5_11 V11 = null;

            DALFactory.DataAccess.GetAssemblyTypeVector11(ref H_TYPE);

            if (H_TYPE == null) return null;



            try
            {
                V11 = Generic.GET_OBJECT_DATA<VectorInfo_5_11>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);

                if (V11 != null && H != null)
                {

                    V11.header = H;
                    return V11;

                }

                else
                    return null;
            }
            catch (Exception e)
            {

                Helper.WriteLog(e.Message);
            }

            // Reached only after an exception. V11 is still null if GET_OBJECT_DATA threw, so
            // callers get null.
            return V11;



        }







        /// <summary>
        /// Method to get the String Representation of the VectorInfo_5_11 Object
        /// Calls the generic GetFromoGenericObject Method passing the Type of the
        /// layout which will convert the Object into string and returns 
        /// it back to the caller
        /// </summary>
        /// <param name="D"></param>
        /// <returns>String data converted from Object</returns>
        public String GetDataFromObject(VectorInfo_5_11 d)
        {

            try
            {
                Type H_TYPE = null;



                DALFactory.DataAccess.GetAssemblyTypeVector11(ref H_TYPE);

                GenericData Generic = new GenericData();

                if (H_TYPE != null)
                {

                    // The same "N" CRC status as the write path is passed. Any exception is logged
                    // and null returned.
                    return Generic.GetFromoGenericObject<VectorInfo_5_11>(d, H_TYPE, "N");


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









    }
}
