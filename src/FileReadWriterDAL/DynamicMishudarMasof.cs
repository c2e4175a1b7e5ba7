/*
 * Reads and writes one record made of a date, a time, BlackListGen, USD_rate and Filler, either as
 * a file or as a raw string. Every call gets the reflected record type from
 * DALFactory.DataAccess.CreateDynamicMishudarMasof. GenericData does the parsing and formatting
 * for most methods, while the methods ending in 1 parse lines and build the output themselves by
 * reflecting over the type's fields. All file methods share the mutable FILE_PATH field. The
 * constructor seeds it from configuration, and Get or Write calls may rewrite it through
 * GetFilePath or Helper.GetfullPath, so a path given to one call carries into later calls.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using System.Configuration;
using Model;
using ModelInsideData;
using PRUtility;
#endregion

namespace FileReadWriterDAL
{
    /// <summary>
    /// Получить данные для Динамическое МИШУДАР МАСОФ
    /// </summary>
    public partial class DynamicMishudarMasof : IDAL.IDynamicMishudarMasof
    {
        /// <summary>
        /// Rebuilt by GetMishudarMasofList on each call; it holds only the record currently being
        /// formatted.
        /// </summary>
        List<DynamicMishudarMasofInfo> DMM_LIST;
        /// <summary>
        /// Current target file, shared by every read and write and overwritten as calls resolve
        /// paths.
        /// </summary>
        string FILE_PATH;
        /// <summary>
        /// Working directory from configuration, passed to Helper.GetfullPath when FILE_PATH is
        /// resolved; null when the setting cannot be read.
        /// </summary>
        string WD;
       public DynamicMishudarMasof()
        {
            /// <summary>
            ///  Инициализация данных Динамическое МИШУДАР МАСОФ
            /// </summary>
            try
            {
                // A missing or empty setting falls back to the default file name, and so does any
                // exception thrown while reading configuration.
                FILE_PATH = String.IsNullOrEmpty(ConfigurationManager.AppSettings[@"DynamicMishudarMasofPath"]) ? @"1002.txt" : ConfigurationManager.AppSettings[@"DynamicMishudarMasofPath"];
            }
            catch
            {
                FILE_PATH = @"1002.txt";
            }
            try
            {
                WD = ConfigurationManager.AppSettings[@"WorkingDirectory"];
            }
            catch
            {
                WD = null;
            }
        }

        /// <summary>
        /// Получить данные Динамическое МИШУДАР МАСОФ из файла Динамическое МИШУДАР МАСОФ
        /// </summary>
        /// <param name="FP">File path</param>
        public DynamicMishudarMasofInfo GetDynamicMishudarMasof(out string Err, string FP = null)
        {
            Err = "";

            // With an explicit FP, GetFilePath replaces FILE_PATH without resolving it against WD;
            // if that throws, FILE_PATH is cleared and the check below then returns null with the
            // path-not-found text in Err.
            if (FP != null)
            {
                try
                {
                    GetFilePath(FP, out Err);
                }
                catch (Exception x)
                {
                    Err = x.Message;
                    FILE_PATH = null;
                }
            }
            else
            {
                // Without FP, the current FILE_PATH is resolved against WD and stored back, so
                // later calls start from the resolved form.
                FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
            }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                Err = @"ERROR: Path to File not found...";
                return null;
            }
            // The header is a new, empty HeaderInfo and is not read from the file, so the header
            // != null test below always passes.
            HeaderInfo header = new HeaderInfo();
            GenericData GD = new GenericData();
            Type MishudarMasofType = null;
            // The record type arrives through the ref parameter; if it stays null, null is
            // returned with Err still empty.
            DALFactory.DataAccess.CreateDynamicMishudarMasof(ref MishudarMasofType);

            if (string.IsNullOrEmpty(FILE_PATH) || MishudarMasofType == null)
                return null;

            // GenericData reads and parses the file; its error text in Err is what
            // WriteChangesToMishudarMasof inspects after a failed read.
            DynamicMishudarMasofInfo dmm_info = GD.GET_OBJECT<DynamicMishudarMasofInfo>(MishudarMasofType, FILE_PATH, out Err);

            if (dmm_info != null && header != null)
            {
                dmm_info.header = header;
                return dmm_info;
            }
            return null;
        }

        /// <summary>
        /// Updates FILE_PATH from FP. A path whose attributes cannot be read, such as one that does
        /// not exist yet, or a non-directory path with a file-name part becomes the new FILE_PATH.
        /// An existing directory keeps the current file name under the new folder, e.g. FP "D:\out"
        /// with FILE_PATH "cfg\1002.txt" gives "D:\out\1002.txt". An empty FP, or a directory when
        /// FILE_PATH has no file name, leaves FILE_PATH unchanged.
        /// </summary>
        void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? attr = null;
                try
                {
                    // GetAttributes throws for a path that cannot be inspected; the catch turns
                    // that into null, which the test below treats as a file path.
                    attr = File.GetAttributes(FP);
                }
                catch
                {
                    attr = null;
                }

                if (attr == null || ((attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP))))//если путь это путь к файлу
                {
                    FILE_PATH = FP;
                }
                else if ((attr & FileAttributes.Directory) == FileAttributes.Directory && (!string.IsNullOrEmpty(FILE_PATH) && !string.IsNullOrEmpty(Path.GetFileName(FILE_PATH))))
                {
                    FILE_PATH = Path.Combine(FP, Path.GetFileName(FILE_PATH));
                }



            }

        }

        /// <summary>
        /// Returns true both after a successful write and when the stored record needs no write;
        /// returns false on any failure.
        /// </summary>
        public bool WriteChangesToMishudarMasof(DynamicMishudarMasofInfo D_MASOF, string FP = null)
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

                        // Rethrown to the outer catch, which logs the message and returns false.
                        throw;
                    }

                }
                else
                {
                    FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
                }

                if (string.IsNullOrEmpty(FILE_PATH))
                {
                    throw new ApplicationException("ERROR: Path to File not found...");

                }

                // Rereads through the overload without FP, which resolves FILE_PATH against WD
                // again before reading.
                DynamicMishudarMasofInfo OldData = GetDynamicMishudarMasof(out Err);


                // Writes when nothing could be read, whether the file is missing, no error text
                // was given or the read failed any other way, or when OldData compares greater
                // than D_MASOF; otherwise it falls through to return true without touching the
                // file.
                if ((OldData == null && PRUtility.Helper.IsFileNotExist(Err)) || (OldData == null && string.IsNullOrWhiteSpace(Err)) || OldData == null || OldData.CompareTo(D_MASOF) > 0)
                {

                    Type MishudarMasofType = null;
                    DALFactory.DataAccess.CreateDynamicMishudarMasof(ref MishudarMasofType);

                    GenericData GD = new GenericData();

                    if (MishudarMasofType != null && !string.IsNullOrEmpty(FILE_PATH))
                    {
                        // Serialized with flag N, the same flag GetDataFromObject uses.
                        return GD.WriteToGenericObject<DynamicMishudarMasofInfo>(D_MASOF, MishudarMasofType, FILE_PATH, @"N");
                    }
                    return false;
                }
            }
            catch (Exception x)
            {
                PRUtility.Helper.WriteLog(x.Message);
                return false;
            }
            return true;
        }



        /// <summary>
        /// Parses a raw record string instead of a file, passing IS_TANDEM straight to GenericData;
        /// blank input or an unresolved type gives null.
        /// </summary>
        public DynamicMishudarMasofInfo GetObject(string DATA, bool IS_TANDEM=false)
        {
            if (!string.IsNullOrWhiteSpace(DATA))
            {
                HeaderInfo header = new HeaderInfo();
                GenericData GD = new GenericData();

                Type MishudarMasofType = null;
                DynamicMishudarMasofInfo _M_MASOF = null;
                DALFactory.DataAccess.CreateDynamicMishudarMasof(ref MishudarMasofType);

                if (MishudarMasofType != null)
                {
                    try
                    {
                        _M_MASOF = GD.GET_OBJECT_DATA<DynamicMishudarMasofInfo>(MishudarMasofType, DATA.ToCharArray(), IS_TANDEM);

                        if (_M_MASOF != null && header != null)
                        {
                            // Attaches an empty HeaderInfo, as the file reader does.
                            _M_MASOF.header = header;
                            return _M_MASOF;
                        }
                        else
                            return null;
                    }
                    catch (Exception x)
                    {
                        // When GET_OBJECT_DATA throws, _M_MASOF is still null, so the return below
                        // yields null.
                        PRUtility.Helper.WriteLog(x.Message);
                    }

                    return _M_MASOF;

                }
            }
            return null;
        }

        /// <summary>
        /// Inverse of GetObject: formats d into its record string with flag N, and logs and returns
        /// null on an exception or when the type is unresolved.
        /// </summary>
        public string GetDataFromObject(DynamicMishudarMasofInfo d)
        {
            try
            {
                Type Mishudar_type = null;
                DALFactory.DataAccess.CreateDynamicMishudarMasof(ref Mishudar_type);

                GenericData gen = new GenericData();

                if (Mishudar_type != null)
                {
                    return gen.GetFromoGenericObject<DynamicMishudarMasofInfo>(d, Mishudar_type, @"N");
                }
            }
            catch (Exception x)
            {
                PRUtility.Helper.WriteLog(x.Message);
            }
            return null;
        }

        /// <summary>
        /// Получить данные Динамическое МИШУДАР МАСОФ из файла Динамическое МИШУДАР МАСОФ
        /// </summary>
        public DynamicMishudarMasofInfo GetDynamicMishudarMasof1()
        {
            try
            {
                // Uses FILE_PATH as it stands, without GetfullPath, so it reads whatever path the
                // last call left behind.
                Header NewHeader = new Header();
                string ERR = "";
                // Unlike GetDynamicMishudarMasof, this reads the header from the file itself.
                HeaderInfo H = NewHeader.GetHeader(FILE_PATH, out ERR);

                // The body is parsed line by line in GetMishudarMasof; a parse exception lands in
                // the catch below and gives null.
                DynamicMishudarMasofInfo R_MASOF = GetMishudarMasof();

                if (R_MASOF != null)
                {
                    R_MASOF.header = H;
                    return R_MASOF;
                }
            }
            catch (Exception x)
            {
                PRUtility.Helper.WriteLog(x.Message);
            }
            return null;
        }

        /// <summary>
        /// Записать данные в файл Динамическое МИШУДАР МАСОФ
        /// </summary>
        /// <param name="D_MASOF">Динамическое МИШУДАР МАСОФ</param>
        public bool WriteChangesToMishudarMasof1(DynamicMishudarMasofInfo D_MASOF)
        {
            string Err = "";
            if (D_MASOF == null)
                return false;
            try
            {
                // If the file yields nothing, D_MASOF itself becomes the base, so the merge
                // changes nothing and D_MASOF is written whole.
                DynamicMishudarMasofInfo OldData = GetDynamicMishudarMasof(out Err) ?? D_MASOF;

                // The merge copies only date, time, BlackListGen and USD_rate into OldData; Filler
                // and header stay as they were read.
                OldData = GetWriteData(OldData, D_MASOF);


                // Checked after the read, which resolved FILE_PATH and stored it back.
                if (string.IsNullOrEmpty(FILE_PATH))
                    return false;

                Type MishudarMasofType = null;
                Assembly MishudarMasofAssembly = DALFactory.DataAccess.CreateDynamicMishudarMasof(ref MishudarMasofType);
                StringBuilder D_SB = new StringBuilder(48);

                if (MishudarMasofType != null && MishudarMasofAssembly != null && OldData != null)
                {
                    // Fields are emitted in the order GetFields returns them: the header field
                    // through Header.GetWriteHeaderData, every other field through
                    // GetWriteMishudarMasofData, all appended to D_SB.
                    FieldInfo[] FIELDS = MishudarMasofType.GetFields();

                    Header NewHeader = new Header();

                    foreach (FieldInfo NEXT_FIELD in FIELDS)
                    {
                        if (NEXT_FIELD.Name == @"header")
                        {
                            NewHeader.GetWriteHeaderData(OldData.header, ref D_SB);
                        }
                        else
                            GetWriteMishudarMasofData(OldData, NEXT_FIELD, MishudarMasofAssembly, MishudarMasofType, ref D_SB);
                    }

                    // Nothing is written when no field produced text; otherwise the whole buffer
                    // goes to the file in the serializer's encoding.
                    if (D_SB != null && D_SB.Length > 0)
                    {
                        return PRUtility.Helper.WriteDataToFiles(FILE_PATH, D_SB.ToString(), StructSerializer.Serializer.encoding);
                    }
                }
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Список Динамическое МИШУДАР МАСОФ
        /// </summary>
        /// <returns>Список Динамическое МИШУДАР МАСОФ</returns>
        IList<DynamicMishudarMasofInfo> GetMishudarMasofList(DynamicMishudarMasofInfo DMM_INFO)
        {
            // Replaces DMM_LIST with a one-item list, so the query in GetMishudarMasofByName sees
            // exactly this record.
            DMM_LIST = new List<DynamicMishudarMasofInfo>();
            DMM_LIST.Add(DMM_INFO);
            return DMM_LIST;
        }

        /// <summary>
        /// Выбрать данные найденного поля тела Динамическое МИШУДАР МАСОФ по параметру NAME
        /// </summary>
        string GetMishudarMasofByName(DynamicMishudarMasofInfo DMM_INFO, string NAME)
        {
            if (DMM_INFO != null && !string.IsNullOrEmpty(NAME))
            {
                try
                {
                    // H holds the single record, so each loop below runs once and returns that
                    // record's value as text.
                    IEnumerable<DynamicMishudarMasofInfo> H =
                       from r in GetMishudarMasofList(DMM_INFO)
                       select r;
                    string ReturnRes = "";
                    switch (NAME)
                    {
                        // The date goes back to text with flag N, matching the GetShortDate parse
                        // in GetMishudarMasof; names outside these cases return null.
                        case "date":
                            foreach (DynamicMishudarMasofInfo val in H)
                                ReturnRes = PRUtility.Helper.GetStringFromShortDate(val.date, @"N");
                            return ReturnRes;
                        case "time":
                            foreach (DynamicMishudarMasofInfo val in H)
                                ReturnRes = val.time.ToString();
                            return ReturnRes;
                        case "BlackListGen":
                            foreach (DynamicMishudarMasofInfo val in H)
                                ReturnRes = val.BlackListGen.ToString();
                            return ReturnRes;
                        case "USD_rate":
                            foreach (DynamicMishudarMasofInfo val in H)
                                ReturnRes = val.USD_rate.ToString();
                            return ReturnRes;
                        case "Filler":
                            foreach (DynamicMishudarMasofInfo val in H)
                                ReturnRes = val.Filler.ToString();
                            return ReturnRes;
                        
                        default:
                            return null;
                    }
                }
                catch (Exception x)
                {
                    // Any exception is logged and the method returns null.
                    PRUtility.Helper.WriteLog(x.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Сформировать данные Динамическое МИШУДАР МАСОФ для Записи
        /// </summary>
        /// <param name="OldData">Старые данные считанные с файла</param>
        /// <param name="NEXT_FIELD">следующее поле Динамическое МИШУДАР МАСОФ</param>
        /// <param name="H_ASS">Assembly Динамическое МИШУДАР МАСОФ</param>
        /// <param name="H_TYPE">Type Динамическое МИШУДАР МАСОФ</param>
        /// <param name="S_B">StringBulder куда сливаются данные Динамическое МИШУДАР МАСОФ</param>
        void GetWriteMishudarMasofData(DynamicMishudarMasofInfo OldData, FieldInfo NEXT_FIELD, Assembly H_ASS, Type H_TYPE, ref StringBuilder S_B)
        {
            // Only fields carrying StructElementAttribute produce output; each such attribute
            // appends the field's text, formatted by GetFormatData to the attribute's Size with
            // left alignment and bFixed set.
            object[] obj = NEXT_FIELD.GetCustomAttributes(typeof(StructSerializer.StructElementAttribute), false);
            if (obj != null)
            {
                foreach (Attribute attr in obj)
                {
                    StructSerializer.StructElementAttribute eAttr = attr as StructSerializer.StructElementAttribute;
                    if (eAttr == null)
                        continue;
                    int size = eAttr.Size;
                    S_B.Append(PRUtility.Helper.GetFormatData(GetMishudarMasofByName(OldData, NEXT_FIELD.Name), size, bAlignLeft: true, bFixed: true));
                }
            }
        }
        /// <summary>
        /// Mutates and returns OldData, taking each of date, time, BlackListGen and USD_rate from
        /// D_MASOF when IsEquelObjectsData reports a difference. Filler is never copied, so the
        /// value read from the file survives a write. Both arguments are dereferenced, so neither
        /// may be null.
        /// </summary>
        DynamicMishudarMasofInfo GetWriteData(DynamicMishudarMasofInfo OldData, DynamicMishudarMasofInfo D_MASOF)
        {
            if (!PRUtility.Helper.IsEquelObjectsData(OldData.date, D_MASOF.date)) OldData.date = D_MASOF.date;
            if (!PRUtility.Helper.IsEquelObjectsData(OldData.time, D_MASOF.time)) OldData.time = D_MASOF.time;
            if (!PRUtility.Helper.IsEquelObjectsData(OldData.BlackListGen, D_MASOF.BlackListGen)) OldData.BlackListGen = D_MASOF.BlackListGen;
            if (!PRUtility.Helper.IsEquelObjectsData(OldData.USD_rate, D_MASOF.USD_rate)) OldData.USD_rate = D_MASOF.USD_rate;

            return OldData;
        }

        /// <summary>
        /// Данные текущего файла Динамическое МИШУДАР МАСОФ
        /// </summary>
        DynamicMishudarMasofInfo GetMishudarMasof()
        {
            // With no path, no record can be read and null is returned.
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
            Type typeMishudarMasof = null;
            Assembly assemblyMishudarMasof = DALFactory.DataAccess.CreateDynamicMishudarMasof(ref typeMishudarMasof);
            DynamicMishudarMasofInfo NewMishudarMasof = null;
            if (typeMishudarMasof != null && assemblyMishudarMasof != null)
            {
                // ReadAllLines runs as soon as the query is built; blank lines are skipped and
                // each remaining line is split by GetMishudarMasofTypes using the record type.
                var NMH =
                    from line in File.ReadAllLines(FILE_PATH)
                    where !String.IsNullOrWhiteSpace(line)
                    select new { line, masofRecord = GetMishudarMasofTypes(line, typeMishudarMasof) };

                // Position 0 of each split line is ignored, and positions 1 to 5 become date
                // (parsed with flag N), time, BlackListGen, USD_rate and Filler. The projection is
                // lazy, so an int.Parse failure on non-numeric text is thrown inside the foreach
                // below.
                IEnumerable<DynamicMishudarMasofInfo> H =
                    from d in NMH
                    select new DynamicMishudarMasofInfo()
                    {
                        date = PRUtility.Helper.GetShortDate(d.masofRecord[1].ToString(), @"N"),
                        time = int.Parse(d.masofRecord[2]),
                        BlackListGen = int.Parse(d.masofRecord[3]),
                        USD_rate = int.Parse(d.masofRecord[4]),
                        Filler = d.masofRecord[5].ToString()
                    };

                // Each line overwrites NewMishudarMasof, so only the last non-blank line counts,
                // and a file with no such line returns null.
                foreach (DynamicMishudarMasofInfo DMM_INFO in H)
                {
                    NewMishudarMasof = new DynamicMishudarMasofInfo();
                    NewMishudarMasof.date = DMM_INFO.date;
                    NewMishudarMasof.time = DMM_INFO.time;
                    NewMishudarMasof.BlackListGen = DMM_INFO.BlackListGen;
                    NewMishudarMasof.USD_rate = DMM_INFO.USD_rate;
                    NewMishudarMasof.Filler = DMM_INFO.Filler;
                }
                return NewMishudarMasof;
            }
            return null;
        }
    }
}
