using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StructSerializer;

namespace PRUtility
{
    /// <summary>
    /// Paths, log, files in a code page and the fixed-width formatting of the record files
    /// </summary>
    public static class Helper
    {
        private static readonly string LOG_PATH = Path.Combine(AppContext.BaseDirectory, "PRUtility.log");

        static Helper()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        //A rooted path stays, else it is taken from the working directory, or from the current one
        public static string GetfullPath(string FILE_PATH, string WD)
        {
            if (string.IsNullOrEmpty(FILE_PATH) || Path.IsPathRooted(FILE_PATH))
                return FILE_PATH;
            return Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(WD) ? Directory.GetCurrentDirectory() : WD, FILE_PATH));
        }

        //True when the error says that the file was not found
        public static bool IsFileNotExist(string Err)
        {
            return !string.IsNullOrEmpty(Err) && (Err.StartsWith("*ERROR: File ") || Err.Contains("Could not find file"));
        }

        public static void WriteLog(string MESSAGE)
        {
            try
            {
                File.AppendAllText(LOG_PATH, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + MESSAGE + Environment.NewLine);
            }
            catch { }
        }

        //Replaces the text of the file with DATA in the code page
        public static bool WriteDataToFiles(string FILE_PATH, string DATA, int CODE_PAGE)
        {
            try
            {
                File.WriteAllText(FILE_PATH, DATA, Encoding.GetEncoding(CODE_PAGE));
                return true;
            }
            catch (Exception er)
            {
                WriteLog(er.Message);
                return false;
            }
        }

        /// <summary>
        /// DATA in exactly SIZE characters: padded with '0' (bAlignLeft) or blanks, on the left (bFixed) or on the right
        /// </summary>
        public static string GetFormatData(string DATA, int SIZE, bool bAlignLeft, bool bFixed)
        {
            if (DATA == null)
                return new string(' ', SIZE);
            if (DATA.Length >= SIZE)
                return DATA.Substring(0, SIZE);
            char PAD = bAlignLeft ? '0' : ' ';
            return bFixed ? DATA.PadLeft(SIZE, PAD) : DATA.PadRight(SIZE, PAD);
        }

        //"N" is yyMMdd, "F" is yyyyMMdd
        public static string GetStringFromShortDate(DateTime D, string DT_PREF)
        {
            return D.ToString(DT_PREF == "F" ? "yyyyMMdd" : "yyMMdd", CultureInfo.InvariantCulture);
        }

        public static DateTime GetShortDate(string S, string DT_PREF)
        {
            return DateTime.ParseExact(S.Trim(), DT_PREF == "F" ? "yyyyMMdd" : "yyMMdd", CultureInfo.InvariantCulture);
        }

        //Same value: field by field for records, element by element for arrays
        public static bool IsEquelObjectsData(object A, object B)
        {
            if (A == null || B == null)
                return A == B;
            Type T = A.GetType();
            if (T != B.GetType())
                return false;
            if (T.IsValueType || T == typeof(string))
                return A.Equals(B);
            if (T.IsArray)
            {
                IList A_ARR = (IList)A, B_ARR = (IList)B;
                if (A_ARR.Count != B_ARR.Count)
                    return false;
                for (int i = 0; i < A_ARR.Count; i++)
                {
                    if (!IsEquelObjectsData(A_ARR[i], B_ARR[i]))
                        return false;
                }
                return true;
            }
            return T.GetFields().All(F => IsEquelObjectsData(F.GetValue(A), F.GetValue(B)));
        }

        //"TouristParams[]" gives "TouristParams"
        public static string GetNameOfInstance(string TYPE_NAME)
        {
            return TYPE_NAME.Replace("[]", "");
        }

        //The line cut into the text of the [StructElement] fields of T, in field order
        public static string[] GetHeaderTypes(string LINE, Type T)
        {
            return T.GetFields().OrderBy(F => F.MetadataToken)
                .Select(F => F.GetCustomAttribute<StructElementAttribute>())
                .Where(ATT => ATT != null)
                .Select(ATT => ATT.Position >= LINE.Length ? "" : LINE.Substring(ATT.Position, Math.Min(ATT.Size, LINE.Length - ATT.Position)))
                .ToArray();
        }
    }
}
