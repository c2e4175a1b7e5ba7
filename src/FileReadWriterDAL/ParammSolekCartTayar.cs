/*
 * Reads and writes one ParammSolekCartTayarInfo record kept in a text file, and turns such a
 * record into a string and back. The file path starts from the EVMTayar app setting (default
 * "1004.txt") and is resolved against WorkingDirectory or a caller-given path. The resolved path
 * is stored back in FILE_PATH, which later calls start from. GetParammSolekCartTayar,
 * WriteParammSolekCartTayar, GetObject and GetDataFromObject hand the work to GenericData with the
 * type from DataAccess, while the methods ending in "1" parse and build the line themselves by
 * reflection over StructElementAttribute fields. Both write methods read the current record first
 * and write only when none is read or the stored one compares greater than the new one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using IDAL;
using Model;
using PRUtility;
using DALFactory;
using ModelInsideData;
using StructSerializer;
using System.Configuration;


namespace FileReadWriterDAL
{
	public class ParammSolekCartTayar : IParammSolekCartTayar
	{
        /// <summary>
        /// Current target file; every read or write that resolves a path overwrites it, and
        /// GetFilePath reuses its file name when given a directory.
        /// </summary>
        private string FILE_PATH;
        /// <summary>
        /// Base directory handed to Helper.GetfullPath with FILE_PATH; null when the setting cannot
        /// be read.
        /// </summary>
        private string WD;


        /// <summary>
        /// Header reader created on first use; only GetParammSolekCartTayar1 touches it.
        /// </summary>
        private Lazy<Header> H = null;


        public ParammSolekCartTayar()
		{
            try
            {
                // A missing key yields null from AppSettings, so IsNullOrEmpty falls back to the
                // default; the catch covers configuration that cannot be loaded at all.
                FILE_PATH = !String.IsNullOrEmpty(ConfigurationManager.AppSettings["EVMTayar"]) ? ConfigurationManager.AppSettings["EVMTayar"] : "1004.txt";
            }
            catch
            {
                FILE_PATH = "1004.txt";
            }

            try
            {
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
			H = new Lazy<Header>();
        }


        /// <summary>
        /// Resolves FILE_PATH from FP or from WD, then reads the record with GenericData; returns
        /// null with a message in Err when no path is left or reading fails.
        /// </summary>
        public ParammSolekCartTayarInfo GetParammSolekCartTayar(out String Err, string FP = null)
        {

            Err = "";

            if (FP != null)
            {
                try
                {
                    // If resolution throws, FILE_PATH becomes null and the empty-path check below
                    // returns the error message.
                    GetFilePath(FP, out Err);
                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    FILE_PATH = null;

                }

            }
            else
            {
                // The resolved path is written back, so the next call without FP resolves the
                // already resolved value again.
                FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {

                Err = "ERROR: Path to File not found...";
                return null;
            }

            // HD is a new, empty HeaderInfo that is never filled from the file, so the check below
            // depends only on entity.
            HeaderInfo HD = new HeaderInfo();

            GenericData GD = new GenericData();

            System.Type T = null;

            DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);

            if (string.IsNullOrEmpty(FILE_PATH) || T == null) return null;

            // Err now holds whatever GET_OBJECT reports, replacing any message from path
            // resolution.
            ParammSolekCartTayarInfo entity = GD.GET_OBJECT<ParammSolekCartTayarInfo>(T, FILE_PATH, out Err);

            if (entity != null && HD != null)
            {
                entity.header = HD;
                return entity;
            }

            return null;
        }


        /// <summary>
        /// Decides whether FP is a file or a directory; e.g. with FILE_PATH "1004.txt" and FP an
        /// existing directory "D:\data", FILE_PATH becomes "D:\data\1004.txt". An empty FP leaves
        /// FILE_PATH unchanged.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!String.IsNullOrEmpty(FP))
            {
                FileAttributes? att = null;
                try
                {
                    // GetAttributes throws for a path that does not exist; that case is handled as
                    // a file path and FP is used as is.
                    att = File.GetAttributes(FP);

                }
                catch
                {
                    att = null;
                }
                if (att == null || ((att & FileAttributes.Directory) != FileAttributes.Directory && !String.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    // A directory only replaces FILE_PATH when the current FILE_PATH still has a
                    // file name to carry over; otherwise nothing changes.
                    if ((att & FileAttributes.Directory) == FileAttributes.Directory && !string.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
                    {
                        FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                    }
                }

            }
        }

        /// <summary>
        /// Writes tayar through GenericData after resolving the path; returns true without writing
        /// when the stored record does not compare greater, and false after any logged exception.
        /// </summary>
        public bool WriteParammSolekCartTayar(ParammSolekCartTayarInfo tayar, string FP = null)
        {
            
                string Err="";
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
                        // The rethrown error reaches the outer catch, which logs it and returns
                        // false.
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

                // Called without FP, so the read works on the FILE_PATH just resolved above.
                ParammSolekCartTayarInfo entity = GetParammSolekCartTayar(out Err);
                // Taken together, the branch runs whenever entity is null or the stored record
                // compares greater than tayar.
                if ((entity == null && Helper.IsFileNotExist(Err)) ||
                   (entity == null && string.IsNullOrWhiteSpace(Err)) || entity == null || entity.CompareTo(tayar) > 0)
              {

                    System.Type T = null;

                    DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);

                    GenericData GD = new GenericData();

                    if (T != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        return GD.WriteToGenericObject<ParammSolekCartTayarInfo>(tayar, T, FILE_PATH);
                    }
                    return false;
                }

            }

            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
                return false;
            }
            // Reached when the stored record does not compare greater; this counts as success
            // without touching the file.
            return true;
        }

        /// <summary>
        /// Reads the record with the hand-written parser and adds the header read by Header;
        /// returns null if either part is missing or an exception is logged.
        /// </summary>
        public ParammSolekCartTayarInfo GetParammSolekCartTayar1()
        {

            string Err = "";

            try
            {
                ParammSolekCartTayarInfo TAYAR = GET_TAYAR();

                // Reading Value creates the Header, so IsValueCreated is true in the test below;
                // HD is assigned inside the test, so the header is read only after TAYAR is
                // non-null.
                var HEADER_READER = H.Value;

              
                HeaderInfo HD = null;

                // FILE_PATH is used as it stands, without WD, so the result depends on whether an
                // earlier call resolved it.
                if ((TAYAR != null && H.IsValueCreated) && (HD = HEADER_READER.GetHeader(FILE_PATH, out Err)) != null)
                {
                    TAYAR.header = HD;
                    return TAYAR;
                }
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }

            return null;
        }

		/// <summary>
		/// Parses a record from a string instead of a file and attaches an empty header; returns
		/// null for blank input or when no type is found.
		/// </summary>
		public ParammSolekCartTayarInfo GetObject(string DATA, bool IS_TANDEM = false)
		{

			if (String.IsNullOrWhiteSpace(DATA)) return null;

			HeaderInfo HD = new HeaderInfo();
			GenericData GD = new GenericData();

			Type T = null;
			ParammSolekCartTayarInfo tayar=null;
			DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);

			if (T == null) return null;

			try
			{
				// DATA is passed as characters, with IS_TANDEM forwarded to the serializer.
				tayar = GD.GET_OBJECT_DATA<ParammSolekCartTayarInfo>(T,DATA.ToCharArray(),IS_TANDEM);

				if (tayar != null && HD != null)
				{
					tayar.header = HD;
					return tayar;
				}
				else return null;
			}
			catch (Exception ex)
			{
				Helper.WriteLog(ex.Message);
			}

			// Reached only after a logged exception from the parse, when tayar is still null.
			return tayar;
		}


		/// <summary>
		/// Turns a record into its string form through GenericData; returns null when no type is
		/// found or after a logged exception.
		/// </summary>
		public string GetDataFromObject(ParammSolekCartTayarInfo d)
		{

			try
			{
				System.Type T = null;
				DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);
				GenericData GD = new GenericData();

				if (T != null)
				{
					return GD.GetFromoGenericObject<ParammSolekCartTayarInfo>(d,T);
				}
				else return null;
			}
			catch (Exception ex)
			{
				Helper.WriteLog(ex.Message);
				return null;
			}
		}


		/// <summary>
		/// Builds the output line field by field by reflection and writes it with
		/// Serializer.encoding, under the same compare rule as WriteParammSolekCartTayar.
		/// </summary>
		public bool WriteParammSolekCartTayar1(ParammSolekCartTayarInfo tayar)
        {
            if (tayar == null) return false;

            try
            {
                string err = "";
                ParammSolekCartTayarInfo entity = GetParammSolekCartTayar(out err);
                if (entity == null || entity.CompareTo(tayar) > 0)
                {
                   
                    if (String.IsNullOrEmpty(FILE_PATH)) return false;

                    string Err = null;

                    System.Type T = null;

                    System.Reflection.Assembly ASS = DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);


                    StringBuilder WL = new StringBuilder();

                    if (T != null && ASS != null)
                    {
                        // The line is laid out in the order GetFields returns the fields.
                        FieldInfo[] FI = T.GetFields();

                        foreach (FieldInfo F_I in FI)
                        {

                            // The header field is written by Header.GetWriteHeaderData at its
                            // place in that order and is skipped by WriteTayarData.
                            if (F_I.Name == "header")
                            {
                                Header H = new Header();
                                H.GetWriteHeaderData(tayar.header, ref WL);
                                continue;
                            }


                            Type FT = StructSerializer.Serializer.GetFieldType(F_I);


                            Err = WriteTayarData(tayar, F_I, ASS, FT, ref WL);

                        }

                        // If no field appended anything, nothing is written and the method returns
                        // false.
                        if (WL != null && WL.Length > 0)
                        {
                            return Helper.WriteDataToFiles(FILE_PATH, WL.ToString(), Serializer.encoding);
                        }



                    }
                }
				else return true;
            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }

            return false;
        }

		/// <summary>
		/// Appends one field of TAYAR to S_B: a scalar field once per StructElementAttribute, or,
		/// for TouristParams[], each entry's attributed fields in turn.
		/// </summary>
		private String WriteTayarData(ParammSolekCartTayarInfo TAYAR, FieldInfo NEXT_FIELD, Assembly ASS, Type TT, ref StringBuilder S_B)
		{
			Type FT = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);

			Object[] ft_attr_ = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);

			if (ft_attr_ == null)
			{
				return "WriteTayarData ERROR : Attribute of element is NULL";
			}



			foreach (Attribute ATR in ft_attr_)
			{
				StructElementAttribute seatr = ATR as StructElementAttribute;

				if (seatr == null) continue;

				// Arrays are always classes, so this is an array test; arrays of other element
				// types append nothing.
				if (FT.IsArray && FT.IsClass)
				{
					Type FIELD_TYPE = StructSerializer.Serializer.GetFieldType(NEXT_FIELD);

					if (FIELD_TYPE == typeof(TouristParams[]))
					{
						// Entries are written one after another, each entry's fields in GetFields
						// order.
						for (int i = 0; i < TAYAR.touristParams.Length; i++)
						{
							FieldInfo[] fis = TAYAR.touristParams[i].GetType().GetFields();

							foreach (FieldInfo fi in fis)
							{
								Object[] ft_attr = fi.GetCustomAttributes(typeof(StructElementAttribute), false);

								if (ft_attr != null && ft_attr.Length > 0)
								{

									foreach (Attribute atr in ft_attr)
									{

										StructElementAttribute S_atr = atr as StructElementAttribute;

										if (S_atr == null) continue;


										// A null field value makes ToString throw; the caller's
										// catch logs it and returns false.
										S_B.Append(Helper.GetFormatData(fi.GetValue(TAYAR.touristParams[i]).ToString(), S_atr.Size, true, true));

									}


								}
							}
						}
					}
				}
				else
				{
					// Helper.GetFormatData gets the attribute's Size to shape the value.
					S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(TAYAR).ToString(), seatr.Size, true, true));
				}

			}


			// Always returns null; problems surface as exceptions.
			return null;

		}
        


        /// <summary>
        /// Parses one positional line into a new record by reflection; returns a list holding that
        /// single record, or null for an empty line or a T that is not a class.
        /// </summary>
        private IList<ParammSolekCartTayarInfo> GetParammSolekCartTayarTypes(String Line, System.Type T)
        {
            if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
            {
                IList<ParammSolekCartTayarInfo> TL = new List<ParammSolekCartTayarInfo>();

                ParammSolekCartTayarInfo TAYAR = new ParammSolekCartTayarInfo();
                TouristParams TP = null;

                FieldInfo[] FI = T.GetFields();

                char[] D = Line.ToCharArray();

                Type FT = null;


                string err = null;
                Type ASS_FT = null;

                
                for (int i = 0; i < FI.Length; i++)
                {

                    if (FI[i].Name == "header") continue;

                    if (FI[i].MemberType != MemberTypes.Field) continue;

                    FT = StructSerializer.Serializer.GetFieldType(FI[i]);

                    Object[] FT_ATTR = FI[i].GetCustomAttributes(typeof(StructElementAttribute), false);

                    if (FT_ATTR != null && FT_ATTR.Length > 0)
                    {


                        foreach (Attribute ATR in FT_ATTR)
                        {

                            StructElementAttribute S_ATR = ATR as StructElementAttribute;

                            if (S_ATR == null) continue;

                            if (FT.IsArray && FT.IsClass)
                            {
                                Type ARR_MEMB_B = DataAccess.CreateType(Helper.GetNameOfInstance(FT.Name));

                                if (FT == typeof(TouristParams[]))
                                {
                                    // The array length comes from num_entries, so that field must
                                    // be parsed before touristParams in field order; otherwise it
                                    // is 0 and no entries are read.
                                    TAYAR.touristParams = new TouristParams[TAYAR.num_entries];

                                    Array array = Array.CreateInstance(FT.GetElementType(), TAYAR.num_entries);

                                    // _INDEX is the width of one entry, computed from the
                                    // attribute's Occurs and Size.
                                    int _INDEX = StructSerializer.Serializer.GetSizeOfArrayEntity(S_ATR.Occurs, S_ATR.Size);

                                    for (int j = 0; j < array.Length; j++)
                                    {
                                        TP = new TouristParams();

                                        FieldInfo[] FI_ARR = ARR_MEMB_B.GetFields();

                                        for (int k = 0; k < FI_ARR.Length; k++)
                                        {


                                            ASS_FT = Serializer.GetFieldType(FI_ARR[k]);

                                            Object[] FI_ARR_ATTR = FI_ARR[k].GetCustomAttributes(typeof(StructElementAttribute), false);



                                            foreach (Attribute atr in FI_ARR_ATTR)
                                            {
                                                StructElementAttribute S_atr = atr as StructElementAttribute;
                                                if (S_atr == null) continue;




                                                // Entry j is read at offset j * _INDEX; e.g. with
                                                // _INDEX 30 the third entry (j = 2) uses offset 60.
                                                err = StructSerializer.Serializer.SetObjectData(D, ASS_FT, TP, S_atr, ref FI_ARR[k], (j * _INDEX));



                                            }

                                        }

                                        array.SetValue(TP, j);
                                    }

                                    TAYAR.touristParams = (TouristParams[])array;

                                }

                            }
                            else
                            {

                                // Scalar fields are read with offset 0.
                                err = StructSerializer.Serializer.SetObjectData(D, FT, TAYAR, S_ATR, ref FI[i], 0);
                            }

                        }

                    }

                }
                TL.Add(TAYAR);

                return TL;
            }
            else return null;

        }


        /// <summary>
        /// Reads FILE_PATH line by line with the hand-written parser; returns null for an unset
        /// path, a missing type, a file with no non-blank lines, or a logged exception.
        /// </summary>
        private ParammSolekCartTayarInfo GET_TAYAR()
        {
            if (String.IsNullOrEmpty(FILE_PATH)) return null;

            Type T = null;

            Assembly ASS = DataAccess.GetAssemblyTypeParammSolekCartTayar(out T);

            ParammSolekCartTayarInfo tayar = null;

            if (ASS == null || T == null) return null;

            try
            {

                // The query is deferred, so the file is read when the foreach below starts, inside
                // the try; blank lines are skipped.
                var entitys = from line in File.ReadAllLines(FILE_PATH)

                              where !string.IsNullOrWhiteSpace(line)
                              select new
                              {
                                  line,
                                  TayarRecord = GetParammSolekCartTayarTypes(line, T)
                              } into d

                              select new ParammSolekCartTayarInfo
                              {
                                  // Only the first record of each parsed list is used;
                                  // Convert.ChangeType hands back values that already have the
                                  // target type.
                                  parm_tourist_date = (DateTime)Convert.ChangeType(d.TayarRecord[0].parm_tourist_date, typeof(DateTime)),
                                  num_entries = (int)Convert.ChangeType(d.TayarRecord[0].num_entries, typeof(int)),
                                  touristParams = (TouristParams[])Convert.ChangeType(d.TayarRecord[0].touristParams, typeof(TouristParams[]))
                              }
                              ;

                // Each line replaces tayar, so the last non-blank line of the file wins.
                foreach (var d in entitys)
                {
                    tayar = new ParammSolekCartTayarInfo();
                    tayar.parm_tourist_date = d.parm_tourist_date;
                    tayar.num_entries = d.num_entries;
                    tayar.touristParams = d.touristParams;
                }

                return tayar;

            }
            catch (Exception ex)
            {
                Helper.WriteLog(ex.Message);
            }

            return null;
        }


        



    }
}
