using System;

namespace StructSerializer
{
    /// <summary>
    /// Place of a field in a fixed-width record line:
    /// 'Position' is the offset in the line, 'Size' the width of the field (of one element for arrays),
    /// 'Occurs' a fixed count of array elements, 'FieldSise' the name of the field that holds the count.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StructElementAttribute : Attribute
    {
        public int Position { get; set; }
        public int Size { get; set; }
        public int Occurs { get; set; }
        public string FieldSise { get; set; }
        public bool IsNumeric { get; set; }
    }
}
