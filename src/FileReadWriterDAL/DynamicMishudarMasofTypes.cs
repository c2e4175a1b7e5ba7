using System;

namespace FileReadWriterDAL
{
    public partial class DynamicMishudarMasof
    {
        /// <summary>
        /// Поля строки Динамическое МИШУДАР МАСОФ по их [StructElement], заголовок первым
        /// </summary>
        string[] GetMishudarMasofTypes(string Line, Type T)
        {
            // Field order and splitting come entirely from PRUtility.Helper.GetHeaderTypes.
            return PRUtility.Helper.GetHeaderTypes(Line, T);
        }
    }
}
