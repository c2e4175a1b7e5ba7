/*
 * Reads and writes one fixed-width ParammClalimInfo record in the file named by the "EVMParamClal"
 * setting, or "1005.txt", resolved against "WorkingDirectory". GetParammClalim and
 * WriteParammClalim go through GenericData, using the type from
 * DataAccess.GetAssemblyTypeParammClalim. GetParammClalim1 and WriteParammClalim1 parse and format
 * fields by reflection, reading with Serializer.encoding. GetObject and GetDataFromObject convert
 * to and from a string without file access. FILE_PATH is changed by calls and carries over between
 * them, and a lazily created Header serves GetParammClalim1.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using DALFactory;
using IDAL;
using Model;
using PRUtility;
using StructSerializer;

namespace FileReadWriterDAL
{
    public class ParammClalim : IParammClalim
    {
        private string FILE_PATH, WD;
        /// <summary>
        /// Created on the first access to H.Value with Header's parameterless constructor; only
        /// GetParammClalim1 uses it, and the writer builds its own Header.
        /// </summary>
        private Lazy<Header> H = null;


        public ParammClalim()
        {
            try
            {
                // An empty or missing setting, or a configuration read that throws, leaves
                // "1005.txt".
                FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings["EVMParamClal"]) == true ? "1005.txt" : ConfigurationManager.AppSettings["EVMParamClal"];

            }
            catch
            {
                FILE_PATH = "1005.txt";
            }
            try
            {
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
            // Light Weigt HEADER Object
            H = new Lazy<Header>();

        }
        /// <summary>
        /// Resolves FILE_PATH from FP through GetFilePath, or against WD when FP is null. It then
        /// parses the file with GenericData.GET_OBJECT and attaches a new, empty HeaderInfo. It
        /// returns null with Err set when the path is empty, and null when the type is missing or
        /// parsing yields nothing.
        /// </summary>
        public ParammClalimInfo GetParammClalim(out string Err, string FP = null)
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
                    // The null path makes the check below return the path error, and later calls
                    // start from a null FILE_PATH.
                    FILE_PATH = null;
                }
            }
            else
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);

            // אם המשתנה לא מאותחל נקבל שגיאה
            if (String.IsNullOrEmpty(FILE_PATH))
            {
                Err = "ERROR: Path to File not found...";
                return null;
            }

            // אתחול המודל של הנתונים
            Model.HeaderInfo header = new Model.HeaderInfo();

            //Generic Data Object
            GenericData g = new GenericData();

            Type H_TYPE = null;
            // initilaize the Type data
            DataAccess.GetAssemblyTypeParammClalim(ref H_TYPE);

            // odd place to test if to proceed
            if (String.IsNullOrEmpty(FILE_PATH) || H_TYPE == null)
                return null;

            ParammClalimInfo mlc_Info = g.GET_OBJECT<ParammClalimInfo>(H_TYPE, FILE_PATH, out Err);

            // אתחול  מודל הכותרת
            if (mlc_Info != null && header != null)
            {
                mlc_Info.header = header;
                return mlc_Info;
            }
            return null;
        }

        /// <summary>
        /// FP is used as given when it does not exist or is an existing file with a name part. When
        /// FP is an existing directory, the current file name is joined to it: FP "D:\in" with
        /// FILE_PATH "1005.txt" becomes "D:\in\1005.txt". An empty FP, or a directory when there is
        /// no current file name, leaves FILE_PATH as it was.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!String.IsNullOrEmpty(FP))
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
        /// Writes through WriteToGenericObject with "N" when the stored record cannot be read or
        /// compares greater than param. It returns true without writing otherwise and false, after
        /// logging, on any exception.
        /// </summary>
        public bool WriteParammClalim(Model.ParammClalimInfo param, string FP = null)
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
                    FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);

                if (String.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");
                }

                // The explicit null FP makes the reader resolve the already-updated FILE_PATH
                // against WD again.
                ParammClalimInfo m_header = GetParammClalim(out Err, null);

                // if not empty file or header CompareTo data incoming
                if ((m_header == null && Helper.IsFileNotExist(Err)) || (m_header == null && String.IsNullOrWhiteSpace(Err)) || (m_header == null || m_header.CompareTo(param) > 0))
                {
                    Type H_TYPE = null;
                    // initilaize the Type data
                    DataAccess.GetAssemblyTypeParammClalim(ref H_TYPE);

                    //Generic Data Object
                    GenericData g = new GenericData();

                    if (H_TYPE != null && !String.IsNullOrEmpty(FILE_PATH))
                    {
                        return g.WriteToGenericObject(param, H_TYPE, FILE_PATH, "N");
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
        /// The body comes from GET_PARAMM and the header from H.Value.GetHeader, both read at
        /// FILE_PATH as stored, with no WD resolution. IsValueCreated is already true after
        /// H.Value, so the test rests on both reads being non-null. Exceptions are logged and give
        /// null.
        /// </summary>
        public ParammClalimInfo GetParammClalim1()
        {
            string Err = "";
            try
            {
                string ERR = "";
                ParammClalimInfo parammClal = GET_PARAMM(out ERR);

                // אתחול  מודל הכותרת
                Header hd = H.Value;

                Model.HeaderInfo hder = null;
                if (parammClal != null && H.IsValueCreated && (hder = hd.GetHeader(FILE_PATH, out Err)) != null)
                {
                    parammClal.header = hder;
                    return parammClal;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }
            return null;

        }

        /// <summary>
        /// Parses DATA through GET_OBJECT_DATA, passing IS_TANDEM through, and attaches a new
        /// HeaderInfo. Blank input or a missing type gives null, and a thrown error is logged and
        /// returns the still-null mlc_info.
        /// </summary>
        public ParammClalimInfo GetObject(string DATA, bool IS_TANDEM = false)
        {
            if (String.IsNullOrWhiteSpace(DATA))
                return null;

            HeaderInfo header = new HeaderInfo();
            GenericData g = new GenericData();
            Type H_TYPE = null;
            ParammClalimInfo mlc_info = null;

            // initilaize the Type data
            DataAccess.GetAssemblyTypeParammClalim(ref H_TYPE);

            if (H_TYPE == null)
                return null;
            try
            {
                mlc_info = g.GET_OBJECT_DATA<ParammClalimInfo>(H_TYPE, DATA.ToCharArray(), IS_TANDEM);
            }
            catch (Exception ex)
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
        /// Formats the record as its fixed-width string with "N"; a missing type or a logged
        /// exception gives null.
        /// </summary>
        public string GetDataFromObject(ParammClalimInfo d)
        {
            try
            {
                Type t = null;
                DataAccess.GetAssemblyTypeParammClalim(ref t);
                GenericData genData = new GenericData();
                if (t != null)
                {
                    return genData.GetFromoGenericObject<ParammClalimInfo>(d, t, "N");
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
        /// A null read turns into 1 through "?? 1", so it triggers a write; a CompareTo of 0 or
        /// less returns true at once. Otherwise the line is built in GetFields order, with "header"
        /// by Header and other fields by WriteData. It returns false for a null param, an empty
        /// path, a missing type, empty output or an exception.
        /// </summary>
        public bool WriteParammClalim1(Model.ParammClalimInfo param)
        {
            string Err = "";
            if (param == null)
                return false;

            try
            {
                if ((GetParammClalim(out Err, null)?.CompareTo(param) ?? 1) > 0)
                {
                    if (String.IsNullOrEmpty(FILE_PATH))
                        return false;

                    string retval = null;
                    Type H_TYPE = null;
                    Assembly H_ASS = DataAccess.GetAssemblyTypeParammClalim(ref H_TYPE);
                    StringBuilder sbWrite = new StringBuilder();
                    if (H_TYPE != null && H_ASS != null)
                    {
                        FieldInfo[] members = H_TYPE.GetFields();
                        foreach (FieldInfo NEXT_FIELD in members)
                        {
                            if (NEXT_FIELD.Name == "header")
                            {
                                Header hdr = new Header();
                                hdr.GetWriteHeaderData(param.header, ref sbWrite);
                            }
                            else
                            {
                                Type FIELD_TYPE = Serializer.GetFieldType(NEXT_FIELD);
                                retval = WriteData(param, NEXT_FIELD, H_ASS, FIELD_TYPE, ref sbWrite);
                            }
                        }
                        if (sbWrite != null && sbWrite.Length > 0)
                        {
                            // The assembled line is written with Serializer.encoding, and the
                            // result of that call becomes the method's result.
                            return Helper.WriteDataToFiles(FILE_PATH, sbWrite.ToString(), Serializer.encoding);
                        }
                    }
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Appends each StructElementAttribute-sized value of the field; the third flag to
        /// GetFormatData is false only for string fields. It has no array handling, since every
        /// value is simply converted with ToString. It returns null after appending, and error text
        /// only when objArr is null. A null field value throws to the caller's catch.
        /// </summary>
        private string WriteData(Model.ParammClalimInfo param, FieldInfo NEXT_FIELD, Assembly ASS, Type TT, ref StringBuilder S_B)
        {
            Type TP = Serializer.GetFieldType(NEXT_FIELD);
            object[] objArr = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
            if (objArr == null)
                return "WriteTayarData ERROR : Attribute of element is NULL";


            foreach (Attribute attr in objArr)
            {
                StructElementAttribute atr = attr as StructElementAttribute;
                if (atr == null)
                    continue;

                S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(param).ToString(), atr.Size, TP != typeof(string), true));
            }

            return null;
        }
        
        //Get The record into the Type object passed
        private ParammClalimInfo GetParammClalimTypes(string Line, Type T, out string ERR)
        {
            // Always fills a new ParammClalimInfo, whatever T is, setting T's attributed fields
            // from offset 0 and skipping "header". ERR keeps only the message from the last
            // SetObjectData call. An empty line, a null T or a non-class T gives null.
            ERR = "";
            ParammClalimInfo o = null;
            if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                o = new ParammClalimInfo();
                FieldInfo[] members = T.GetFields();
                char[] chars = Line.ToCharArray();

                Type FIELD_TYPE = null;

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

                        foreach (Attribute attr in objArr)
                        {
                            StructElementAttribute atr = attr as StructElementAttribute;
                            if (atr == null)
                                continue;

                            ERR = Serializer.SetObjectData(chars, FIELD_TYPE, o, atr, ref members[i], 0);
                        }

                    }
                }
                return o;
            }
            return null;
        }
        
        /// <summary>
        /// Reads FILE_PATH with the encoding named by Serializer.encoding, skips blank lines and
        /// parses each one, returning the last result with that line's ERR. An empty path, a
        /// missing type or assembly, or a logged read failure gives null.
        /// </summary>
        private ParammClalimInfo GET_PARAMM(out string ERR)
        {
            ERR = "";
            if (String.IsNullOrEmpty(FILE_PATH))
                return null;

            Type H_TYPE = null;
            Assembly H_ASS = DataAccess.GetAssemblyTypeParammClalim(ref H_TYPE);
            ParammClalimInfo retval = null;
            if (H_ASS != null && H_TYPE != null)
            {
                try
                {
                    IEnumerable<string> lines = File.ReadAllLines(FILE_PATH, Encoding.GetEncoding(Serializer.encoding)).Where(line => !String.IsNullOrWhiteSpace(line));
                    foreach (string Line in lines)
                    {
                        retval = GetParammClalimTypes(Line, H_TYPE, out ERR);
                    }
                    return retval;
                }
                catch (Exception ex)
                {
                    Helper.WriteLog(ex.Message);
                }

            }
            return null;
        }
    }
}
