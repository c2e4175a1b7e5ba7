using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace StructSerializer
{
    /// <summary>
    /// Sets the fields of a record from the text of a fixed-width line
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Code page of the record files (Hebrew)
        /// </summary>
        public static readonly int encoding = 1255;

        static Serializer()
        {
            // Without this registration, .NET Core and later cannot get code page 1255 by number.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static Type GetFieldType(FieldInfo NEXT_FIELD)
        {
            return NEXT_FIELD.FieldType;
        }

        /// <summary>
        /// Sets FIELD of O from the ATT.Size characters at ATT.Position + OFFSET; returns "" or the error text
        /// </summary>
        public static string SetObjectData(char[] DATA, Type T, object O, StructElementAttribute ATT, ref FieldInfo FIELD, int OFFSET = 0)
        {
            return SetObjectData(DATA, T, O, ATT, null, ref FIELD, OFFSET);
        }

        /// <summary>
        /// The same, a date is read in the DT_PRED layout ("N" yyMMdd, "F" yyyyMMdd)
        /// </summary>
        public static string SetObjectData(char[] DATA, Type T, object O, StructElementAttribute ATT, string DT_PRED, ref FieldInfo FIELD, int OFFSET)
        {
            try
            {
                // OFFSET moves the field for a nested record or array element: Position 2 with
                // OFFSET 10 reads from character 12. On failure the field keeps its old value, and
                // the message is returned instead of thrown.
                FIELD.SetValue(O, GetValue(GetText(DATA, ATT.Position + OFFSET, ATT.Size), T, DT_PRED, false));
                return "";
            }
            catch (Exception er)
            {
                return er.Message;
            }
        }

        public static void SetObjectDataByPosition(char[] DATA, Type T, object O, StructElementAttribute ATT, ref FieldInfo FIELD, int POSITION)
        {
            // Unlike SetObjectData, this lets parse exceptions reach the caller.
            FIELD.SetValue(O, GetValue(GetText(DATA, POSITION, ATT.Size), T, null, false));
        }

        public static FieldInfo SetObjectDataByPosition(char[] DATA, Type T, object O, StructElementAttribute ATT, FieldInfo FIELD, int POSITION, bool IS_TANDEM)
        {
            FIELD.SetValue(O, GetValue(GetText(DATA, POSITION, ATT.Size), T, null, IS_TANDEM));
            return FIELD;
        }

        /// <summary>
        /// The text of an array element
        /// </summary>
        public static object GetEnurableData(char[] DATA, int POSITION, int SIZE)
        {
            return GetText(DATA, POSITION, SIZE);
        }

        public static T GetEnurableData<T>(char[] DATA, int POSITION, int SIZE, Type ELEMENT_TYPE, StructElementAttribute ATT, FieldInfo FIELD, bool IS_TANDEM)
        {
            return (T)GetValue(GetText(DATA, POSITION, SIZE), ELEMENT_TYPE, null, IS_TANDEM);
        }

        public static int GetSizeOfArrayEntity(int OCCURS, int SIZE)
        {
            // Occurs 2 of Size 3 gives 6, which is why AmountsEntry.label starts at Position 6.
            return OCCURS * SIZE;
        }

        //Trimmed text of SIZE characters at POSITION; what lies past the end of the data is left out
        private static string GetText(char[] DATA, int POSITION, int SIZE)
        {
            // A field that starts past the end of a short line reads as blank, so it gets its
            // type's default.
            if (DATA == null || POSITION < 0 || POSITION >= DATA.Length)
                return "";
            // Trim removes padding on both sides, so "  0042" gives "0042".
            return new string(DATA, POSITION, Math.Min(SIZE, DATA.Length - POSITION)).Trim();
        }

        //Blank text gives the default of the type; a date without DT_PRED takes its layout from its length
        private static object GetValue(string TEXT, Type T, string DT_PRED, bool IS_TANDEM)
        {
            // This check comes before the blank test so that blank text stays "" for strings,
            // because Activator cannot create a string.
            if (T == typeof(string))
                return IS_TANDEM ? GetHebrewText(TEXT) : TEXT;
            // A blank number gives 0, and a blank date gives DateTime.MinValue.
            if (TEXT.Length == 0)
                return Activator.CreateInstance(T);
            // "261201" read as yyMMdd gives 1 December 2026. The two-digit year follows the
            // invariant calendar.
            if (T == typeof(DateTime))
                return DateTime.ParseExact(TEXT, DT_PRED == "F" || (DT_PRED == null && TEXT.Length == 8) ? "yyyyMMdd" : "yyMMdd", CultureInfo.InvariantCulture);
            // Text that does not parse, such as "00A2" for an int, throws.
            return Convert.ChangeType(TEXT, T, CultureInfo.InvariantCulture);
        }

        //TANDEM text is in SI 960: the Hebrew letters stand at the places of '`' and 'a' to 'z'
        private static string GetHebrewText(string TEXT)
        {
            char[] CHARS = TEXT.ToCharArray();
            for (int i = 0; i < CHARS.Length; i++)
            {
                // '`' gives U+05D0 and 'z' gives U+05EA. Digits, spaces and capital letters stay
                // as they are.
                if (CHARS[i] >= '`' && CHARS[i] <= 'z')
                    CHARS[i] = (char)('\u05D0' + (CHARS[i] - '`'));
            }
            return new string(CHARS);
        }
    }
}
