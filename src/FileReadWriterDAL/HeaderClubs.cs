/*
 * Loads and formats the club header record, getting its runtime type from
 * DataAccess.CreateAssemblyHeaderClubs. File and string input are parsed through GenericData.
 * GetHeaderClub1 instead fills a fresh instance by reflection from the last non-blank line, via
 * GetHeaderClubsTypes and Serializer.SetObjectData. Writing appends each StructElementAttribute
 * field, formatted to its Size, to the caller's StringBuilder.
 */
using IDAL;
using PRUtility;
using StructSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DALFactory;

namespace FileReadWriterDAL
{
    public sealed class HeaderClubs : IHeaderClubs
    {
        #region Properties
        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Get Header_Clubs from Text file:
        /// 'FILE_PATH' is FILE PATH of Text file
        /// </summary>        
        public Model.HeaderClubsInfo GetHeaderClub(string FILE_PATH, out string Err)
        {
            // Cleared before the path check, so an empty path yields null with no error text.
            Err = "";
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
            
            System.Type typeHeaderClubs = null;
            // Getting assembly DALFactory
            Assembly a = DataAccess.CreateAssemblyHeaderClubs(ref typeHeaderClubs);
            // Getting type of HeaderClubsInfo instance from assembly MODEL
            Model.HeaderClubsInfo Hinf = new Model.HeaderClubsInfo();
            if (a != null && typeHeaderClubs != null)
            {
                GenericData gd = new GenericData();
                // Replaces the placeholder instance created above; read errors come back through
                // Err.
                Hinf = gd.GET_OBJECT<Model.HeaderClubsInfo>(typeHeaderClubs, FILE_PATH, out Err);
                return Hinf;
            }
            return null;
        }

        public Model.HeaderClubsInfo GetHeaderClubFromData(string DATA)
        {
            if (string.IsNullOrEmpty(DATA))
                return null;
            
            System.Type typeHeaderClubs = null;
            // Getting assembly DALFactory
            Assembly a = DataAccess.CreateAssemblyHeaderClubs(ref typeHeaderClubs);
            // Getting type of HeaderClubsInfo instance from assembly MODEL
            Model.HeaderClubsInfo Hinf = new Model.HeaderClubsInfo();
            if (a != null && typeHeaderClubs != null)
            {
                GenericData gd = new GenericData();
                // Parses the characters of DATA with the same false flag used by the Header
                // reader.
                Hinf = gd.GET_OBJECT_DATA<Model.HeaderClubsInfo>(typeHeaderClubs, DATA.ToCharArray(), false);
                return Hinf;
            }
            else
                return null;
        }

        public Model.HeaderClubsInfo GetHeaderClub1(string FILE_PATH)
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
           
            System.Type typeHeaderClubs = null;
            // Getting assembly DALFactory
            Assembly a = DataAccess.CreateAssemblyHeaderClubs(ref typeHeaderClubs);
            // Getting type of HeaderClubsInfo instance from assembly MODEL
            Model.HeaderClubsInfo Hinf = new Model.HeaderClubsInfo();
            object obj = null;
            if (a != null && typeHeaderClubs != null)
            {
                try
                {
                    // ReadAllLines loads the whole file eagerly; a missing file throws inside the
                    // try and becomes a logged null result.
                    IEnumerable<string> h2 = File.ReadAllLines(FILE_PATH).Where(line => !String.IsNullOrWhiteSpace(line));
                    foreach (string Line in h2)
                    {
                        // Every non-blank line builds a fresh object, so only the last one
                        // survives.
                        obj = GetHeaderClubsTypes(Line, typeHeaderClubs);
                    }
                    // With no non-blank lines obj stays null and the cast yields null; an object
                    // of another type throws InvalidCastException, which is logged.
                    Hinf = (Model.HeaderClubsInfo)obj;
                }
                catch (Exception Ex)
                {
                    PRUtility.Helper.WriteLog(Ex.Message);
                    return null;
                }
                return Hinf;
            }

            return null;
        }

        #endregion
        #endregion

        #region Write Data into File Methods

        #region Public Methods

        /// <summary>
        /// Returns string data for Header_Clubs file
        /// </summary>

        public void GetWriteHeaderClubData(Model.HeaderClubsInfo H_INFO, ref StringBuilder S_B)
        {
            System.Type typeHeaderClubs = null;
            // Getting assembly DALFactory
            Assembly a = DataAccess.CreateAssemblyHeaderClubs(ref typeHeaderClubs);
            if (a != null && typeHeaderClubs != null)
            {
                FieldInfo[] objFI = typeHeaderClubs.GetFields();
                foreach (FieldInfo obj in objFI)
                {
                    object[] cAttributes = obj.GetCustomAttributes(typeof(StructElementAttribute), false);
                    if (cAttributes != null)
                    {
                        foreach (Attribute attrTemp in cAttributes)
                        {
                            StructElementAttribute attr = attrTemp as StructElementAttribute;
                            if (attr != null)
                            {

                                // A null H_INFO or null field value throws NullReferenceException
                                // here, and the method does not catch it.
                                S_B.Append(Helper.GetFormatData(obj.GetValue(H_INFO).ToString(),attr.Size,true,true));

                            }
                        }
                    }
                }
            }

        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Passing an existing O fills that instance instead of creating one; if Line is empty or T
        /// is null or not a class, O is returned as given, which is null by default.
        /// </summary>
        private object GetHeaderClubsTypes(string Line, Type T, object O = null)
        {
            if (!string.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                FieldInfo[] objFI = T.GetFields();
                char[] data_struct = Line.ToCharArray();
                Type fieldType = null;

                if (O == null)
                {
                    // Activator.CreateInstance needs T to have a public parameterless constructor.
                    O = Activator.CreateInstance(T);
                }
                for (int i = 0; i < objFI.Length; i++)
                {
                    if (objFI[i].MemberType != MemberTypes.Field)
                    {
                        continue;
                    }
                    fieldType = Serializer.GetFieldType(objFI[i]);
                    object[] cAttributes = objFI[i].GetCustomAttributes(typeof(StructElementAttribute), false);
                    if (cAttributes != null)
                    {
                        StructElementAttribute attr = null;
                        foreach (Attribute attrTemp in cAttributes)
                        {
                            attr = attrTemp as StructElementAttribute;
                            if (attr != null)
                            {
                                // Only primitive and string fields are set from the line; other
                                // field types and fields without StructElementAttribute keep their
                                // default values.
                                if (fieldType.IsPrimitive || fieldType == typeof(string))
                                {
                                    // objFI[i] is passed by ref, and 0 is passed as the final
                                    // argument for every field.
                                    Serializer.SetObjectData(data_struct, fieldType, O, attr, ref objFI[i], 0);
                                }

                            }

                        }
                    }
                }
            }
            return O;
        }


        #endregion

        #endregion
    }
}
