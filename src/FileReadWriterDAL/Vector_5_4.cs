/*
 * Reads, writes and converts a single VectorInfo_5_4 record kept as fixed-width text. The file
 * path comes from the "Vector4" app setting, or "1304.txt" when that is missing, resolved against
 * the "WorkingDirectory" setting, or from a caller-supplied path that may name a file or a
 * directory. GenericData does the main read and write work, using the type returned by
 * DataAccess.GetAssemblyTypeVector4, and a write happens only when no stored record is read back
 * or the stored one compares greater than the new one. FILE_PATH is rewritten by each read and
 * write, so a path resolved by one call carries into the next call on the same instance.
 */
using DALFactory;
using IDAL;
using Model;
using ModelInsideData;
using PRUtility;
using StructSerializer;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;


namespace FileReadWriterDAL
{
	public class Vector_5_4 : IVector_5_4
	{
		public Vector_5_4()
		{
			// -1 means the positional cursor is unset, so VectorTypes4 falls back to each field's
			// own attribute position until an array sets it.
			INDEX_POSITION = -1;
			try
			{
				// The catch also covers a failing configuration read, so the instance always
				// starts with a file name.
				FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings["Vector4"]) ? "1304.txt" : ConfigurationManager.AppSettings["Vector4"];
			}
			catch
			{
				FILE_PATH = "1304.txt";
			}
			try
			{
				WD = ConfigurationManager.AppSettings["WorkingDirectory"];
			}
			catch
			{
				WD = null;
			}
		}
		public int INDEX_POSITION { get; set; }
		private string FILE_PATH;
		private string WD;

		/// <summary>
		/// Resolves the path, then has GenericData parse the file, and returns null with Err set
		/// when the path is empty or the parse fails. The header is always a new, empty HeaderInfo,
		/// not one read from the file.
		/// </summary>
		public VectorInfo_5_4 GetVector_5_4(out string Err, string FP = null)
		{
			Err = "";
			if (FP != null)
			{
				// An exception here clears FILE_PATH, which makes the empty-path check below
				// return null with its own message.
				try { GetFilePath(FP, out Err); }
				catch (Exception ex) { Err = ex.Message; FILE_PATH = null; }
			}
			else
			{
				// Re-resolves whatever FILE_PATH currently holds, including a path left by an
				// earlier call.
				FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
			}
			if (String.IsNullOrEmpty(FILE_PATH))
			{
				Err = "ERROR: Path to File not found...";
				return null;
			}
			HeaderInfo H = new HeaderInfo();
			GenericData GD = new GenericData();
			Type V_TYPE = null;
			DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
			if (String.IsNullOrEmpty(FILE_PATH) || V_TYPE == null)
				return null;
			VectorInfo_5_4 V4 = GD.GET_OBJECT<VectorInfo_5_4>(V_TYPE, FILE_PATH, out Err);
			if (V4 != null && H != null)
			{
				V4.header = H;
				return V4;
			}
			return null;
		}

		/// <summary>
		/// A path that cannot be inspected is taken as a file path as given. For a directory, the
		/// current file name is kept if there is one, so FP "C:\data" with FILE_PATH "1304.txt"
		/// gives "C:\data\1304.txt". A directory with no current file name gives "Data.txt".
		/// </summary>
		private void GetFilePath(string FP, out string Err)
		{
			Err = "";
			if (!String.IsNullOrEmpty(FP))
			{
				FileAttributes? A;
				try { A = File.GetAttributes(FP); } catch { A = null; }
				if (A == null || ((A & FileAttributes.Directory) != FileAttributes.Directory && !String.IsNullOrEmpty(Path.GetFileName(FP))))
				{
					FILE_PATH = FP;
				}
				else
				{
					if ((A & FileAttributes.Directory) == FileAttributes.Directory && A != null && !String.IsNullOrEmpty(FILE_PATH) && !String.IsNullOrEmpty(Path.GetFileName(FILE_PATH)))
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
		/// Returns true without writing when the stored record compares less than or equal to V4.
		/// Any exception, including a path failure rethrown from GetFilePath, is logged and gives
		/// false.
		/// </summary>
		public bool WriteToVector_5_4(VectorInfo_5_4 V4, string FP = null)
		{
			string Err = "";
			if (V4 == null)
				return false;
			try
			{
				if (FP != null)
				{
					try { GetFilePath(FP, out Err); }
					catch { throw; }
				}
				else
				{
					FILE_PATH = Helper.GetfullPath(FILE_PATH, WD);
				}
				if (String.IsNullOrEmpty(FILE_PATH))
				{
					throw new ApplicationException("ERROR: Path to File not found...");
				}
				// Called without FP, so the read resolves the already chosen FILE_PATH again
				// through Helper.GetfullPath.
				VectorInfo_5_4 DB_DATA = GetVector_5_4(out Err);
				if ((DB_DATA == null && Helper.IsFileNotExist(Err)) ||
					(DB_DATA == null && String.IsNullOrWhiteSpace(Err)) || DB_DATA == null || DB_DATA.CompareTo(V4) > 0)
				{
					Type V_TYPE = null;
					DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
					GenericData GD = new GenericData();
					if (V_TYPE != null && !String.IsNullOrEmpty(FILE_PATH))
					{
						return GD.WriteToGenericObject<VectorInfo_5_4>(V4, V_TYPE, FILE_PATH, "N");
					}
					return false;
				}
			}
			catch (Exception Ex) { Helper.WriteLog(Ex.Message); return false; }
			return true;
		}

		/// <summary>
		/// Parses a record from text held in memory rather than from the file. IS_TANDEM is passed
		/// through to GenericData unchanged. Exceptions are logged and the possibly null V4 is
		/// returned.
		/// </summary>
		public VectorInfo_5_4 GetObject(string DATA, bool IS_TANDEM = false)
		{
			if (String.IsNullOrWhiteSpace(DATA))
				return null;
			HeaderInfo H = new HeaderInfo();
			GenericData GD = new GenericData();
			Type V_TYPE = null;
			VectorInfo_5_4 V4 = null;
			DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
			if (V_TYPE == null)
				return null;
			try
			{
				V4 = GD.GET_OBJECT_DATA<VectorInfo_5_4>(V_TYPE, DATA.ToCharArray(), IS_TANDEM);
				if (V4 != null && H != null)
				{
					V4.header = H;
					return V4;
				}
				return null;
			}
			catch (Exception Ex) { Helper.WriteLog(Ex.Message); }
			return V4;
		}
		/// <summary>
		/// Inverse of GetObject: renders V4 as text in the "N" form, or returns null when the type
		/// is not found or formatting throws.
		/// </summary>
		public string GetDataFromObject(VectorInfo_5_4 V4)
		{
			try
			{
				Type V_TYPE = null;
				DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
				GenericData GD = new GenericData();
				if (V_TYPE != null)
				{
					return GD.GetFromoGenericObject<VectorInfo_5_4>(V4, V_TYPE, "N");
				}
				return null;
			}
			catch (Exception Ex)
			{
				Helper.WriteLog(Ex.Message); return null;
			}
		}
		/// <summary>
		/// Builds the output itself by walking V_TYPE's public fields. The "header" field goes
		/// through Header and every other field through GetWriteVectorData. Writes only when the
		/// stored record is missing or compares greater, and returns false when nothing was
		/// produced.
		/// </summary>
		public bool WriteToVector_5_4x(VectorInfo_5_4 V4)
		{
			string Err = "";
			if (V4 == null)
				return false;
			try
			{
				VectorInfo_5_4 DB_DATA = GetVector_5_4(out Err);
				if (DB_DATA == null || DB_DATA.CompareTo(V4) > 0)
				{
					Type V_TYPE = null;
					Assembly V_ASS = DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
					StringBuilder S_B = new StringBuilder();
					if (V_TYPE != null && V_ASS != null)
					{
						FieldInfo[] FIELDS = V_TYPE.GetFields();
						foreach (FieldInfo NEXT_FIELD in FIELDS)
						{
							if (NEXT_FIELD.Name == "header")
							{
								Header H = new Header();
								H.GetWriteHeaderData(V4.header, ref S_B);
							}
							else
							{
								GetWriteVectorData(V4, NEXT_FIELD, V_ASS, V_TYPE, ref S_B);
							}
						}
						if (S_B != null && S_B.Length > 0)
						{
							return Helper.WriteDataToFiles(FILE_PATH, S_B.ToString(), Serializer.encoding);
						}
					}
					return false;
				}
			}
			catch (Exception Ex) { Helper.WriteLog(Ex.Message); return false; }
			return true;
		}
		/// <summary>
		/// For each StructElementAttribute on the field, strings and primitives are written at
		/// SEA.Size width. Each element of a string[] or int[] is formatted separately. Any other
		/// array is treated as an array of objects, and only their attributed non-array fields are
		/// written.
		/// </summary>
		private void GetWriteVectorData(VectorInfo_5_4 V, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
		{
			Type FIELD_TYPE = Serializer.GetFieldType(NEXT_FIELD);
			object[] ATTRIBUTES = NEXT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
			if (ATTRIBUTES != null)
			{
				foreach (Attribute ATTRB in ATTRIBUTES)
				{
					StructElementAttribute SEA = ATTRB as StructElementAttribute;
					if (SEA == null)
						continue;
					if (FIELD_TYPE == typeof(string) || FIELD_TYPE.IsPrimitive)
					{
						S_B.Append(Helper.GetFormatData(NEXT_FIELD.GetValue(V).ToString(), SEA.Size, true, true));
					}
					else if (FIELD_TYPE.IsArray)
					{
						if ((FIELD_TYPE == typeof(string[])) || (FIELD_TYPE == typeof(int[])))
						{
							object[] FIELD_VALUES = ((Array)NEXT_FIELD.GetValue(V)).Cast<object>().ToArray();
							for (int LOOP_COUNTER = 0; LOOP_COUNTER < FIELD_VALUES.Length; LOOP_COUNTER++)
							{
								S_B.Append(Helper.GetFormatData(FIELD_VALUES[LOOP_COUNTER].ToString(), SEA.Size, false, true));
							}
						}
						else
						{
							object[] FIELD_VALUES = (Object[])NEXT_FIELD.GetValue(V);
							for (int LOOP_COUNTER = 0; LOOP_COUNTER < FIELD_VALUES.Length; LOOP_COUNTER++)
							{
								FieldInfo[] ELEMENT_FIELDS = FIELD_VALUES[LOOP_COUNTER].GetType().GetFields();
								foreach (FieldInfo ELEMENT_FIELD in ELEMENT_FIELDS)
								{
									Type ELEMENT_FIELD_TYPE = Serializer.GetFieldType(ELEMENT_FIELD);
									object[] ELEMENT_ATTRS = ELEMENT_FIELD.GetCustomAttributes(typeof(StructElementAttribute), false);
									if (ELEMENT_ATTRS != null && ELEMENT_ATTRS.Length > 0)
									{
										foreach (Attribute S_ATTRB in ELEMENT_ATTRS)
										{
											StructElementAttribute S_SEA = S_ATTRB as StructElementAttribute;
											if (S_SEA == null)
												continue;
											else if (ELEMENT_FIELD_TYPE.IsArray)
											{
												//Arrays inside the elements are not considered.
											}
											else
											{
												S_B.Append(Helper.GetFormatData(ELEMENT_FIELD.GetValue(FIELD_VALUES[LOOP_COUNTER]).ToString(), S_SEA.Size, true, true));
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
		/// Every non-blank line is parsed into a new object, so only the last line's object is
		/// returned, and null when there are no lines. The cursor is reset after each line so the
		/// next one starts from attribute positions.
		/// </summary>
		private VectorInfo_5_4 GET_VECTOR()
		{
			if (String.IsNullOrEmpty(FILE_PATH))
				return null;
			Type V_TYPE = null;
			Assembly V_ASS = DataAccess.GetAssemblyTypeVector4(ref V_TYPE);
			object V = null;
			if (V_ASS != null && V_TYPE != null)
			{
				try
				{
					IEnumerable<string> Lines = File.ReadAllLines(FILE_PATH, Encoding.GetEncoding(Serializer.encoding)).Where(line => !String.IsNullOrWhiteSpace(line));
					foreach (string Line in Lines)
					{
						V = VectorTypes4(Line, V_TYPE);
						INDEX_POSITION = -1;
					}
					return (VectorInfo_5_4)V;
				}
				catch (Exception Ex) { Helper.WriteLog(Ex.Message); }
			}
			return null;
		}
		/// <summary>
		/// Fills O's attributed public fields from one fixed-width line. When several attributes
		/// are present, the last StructElementAttribute found is used.
		/// </summary>
		private object VectorTypes4(string Line, Type T, object O = null)
		{
			if (!String.IsNullOrEmpty(Line) && T != null && T.IsClass)
			{
				FieldInfo[] FIELDS = T.GetFields();
				char[] LINE = Line.ToCharArray();
				Type FIELD_TYPE = null;
				if (O == null)
				{
					O = Activator.CreateInstance(T);
				}
				for (int LOOP_COUNTER = 0; LOOP_COUNTER < FIELDS.Length; LOOP_COUNTER++)
				{
					if (FIELDS[LOOP_COUNTER].Name == "header")
						continue;
					else if (FIELDS[LOOP_COUNTER].MemberType == MemberTypes.Field)
					{
						FIELD_TYPE = Serializer.GetFieldType(FIELDS[LOOP_COUNTER]);
						object[] Attrs = FIELDS[LOOP_COUNTER].GetCustomAttributes(typeof(StructElementAttribute), false);
						if (Attrs != null && Attrs.Length > 0)
						{
							StructElementAttribute sea = null;
							foreach (Attribute attr in Attrs)
							{
								sea = attr as StructElementAttribute;
								if (sea == null)
									continue;
								else
								{
								}
							}
							if (FIELD_TYPE.IsArray)
							{
								int no_entries = 0;
								if (FIELD_TYPE.GetElementType().IsPrimitive || FIELD_TYPE.GetElementType() == typeof(String))
								{
									// Without Occurs, the count comes from a field named
									// "no_entries" already parsed into O, so that field must come
									// earlier in the field order. If it cannot be read, the count
									// stays 0 and the array is left unset.
									if (sea.Occurs > 0)
										no_entries = Serializer.GetSizeOfArrayEntity(sea.Occurs, sea.Size);
									else
									{
										try { no_entries = Convert.ToInt32(O.GetType().GetField("no_entries").GetValue(O)); }
										catch { }
									}
									if (no_entries > 0)
									{
										Array entry = Array.CreateInstance(FIELD_TYPE.GetElementType(), no_entries);
										FIELDS[LOOP_COUNTER].SetValue(O, entry);
										// The first array starts the cursor at its own Position,
										// and later arrays continue from the current cursor. For
										// example, Position 10, Size 4 and three entries read at
										// 10, 14 and 18, leaving the cursor at 22.
										INDEX_POSITION = INDEX_POSITION <= 0 ? sea.Position : INDEX_POSITION;
										for (int array_i_counter = 0; array_i_counter < entry.Length; array_i_counter++)
										{
											entry.SetValue(Serializer.GetEnurableData(LINE, INDEX_POSITION, sea.Size), array_i_counter);
											INDEX_POSITION += sea.Size;
										}
										FIELDS[LOOP_COUNTER].SetValue(O, entry);
									}
								}
							}
							else if (FIELD_TYPE.IsPrimitive || FIELD_TYPE == typeof(String))
							{
								// Once an array has set the cursor, scalar fields are read in
								// sequence from it. Continuing the example, a Size 2 field is read
								// at 22 and the cursor moves to 24.
								if (INDEX_POSITION > 0)
								{
									Serializer.SetObjectDataByPosition(LINE, FIELD_TYPE, O, sea, ref FIELDS[LOOP_COUNTER], INDEX_POSITION);
									INDEX_POSITION += sea.Size;
								}
								else
									Serializer.SetObjectData(LINE, FIELD_TYPE, O, sea, ref FIELDS[LOOP_COUNTER], 0);
							}
						}
					}
				}
			}
			return O;
		}
	}
}
