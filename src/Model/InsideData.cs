/*
 * Models of the terminal's own start-up settings and counters, plus the card range element of
 * Vector 1. StartInfo has no StructElement attributes. JENRInfo, DataInfo and Vector1Entry place
 * each field in a fixed-width line by offset and width. Each CompareTo hands off to
 * Helper.IsEquelObjectsData, which reads every public field by reflection, so a new public field
 * joins the comparison without further code.
 */
using PRUtility;
using StructSerializer;

namespace ModelInsideData
{
    public enum CommunicationType
    {
        Tcpip,
        Https
    }

    public enum TerminalMode
    {
        Open,
        Block
    }

    /// <summary>
    /// Start-up settings of the terminal (START.xml)
    /// </summary>
    public class StartInfo
    {
        public long RetailerNumber;
        public string TerminalNumber = "";
        public bool IsDemo;
        public CommunicationType Communication;
        public TerminalMode Mode;

        /// <summary>
        /// Returns 0 when every public field matches and 1 otherwise, never a negative value, so it
        /// tells equality rather than order; a null other gives 1.
        /// </summary>
        public int CompareTo(StartInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Journal numbers (Jenr.txt)
    /// </summary>
    public class JENRInfo
    {
        /// <summary>
        /// Fields take characters 0-5, 6-9 and 10-17, so a full line is 18 characters. On a shorter
        /// line Helper.GetHeaderTypes returns "" for a field that starts past the end and a partial
        /// string for one that is cut off.
        /// </summary>
        [StructElement(Position = 0, Size = 6)]
        public int jenr_number;
        [StructElement(Position = 6, Size = 4)]
        public int shift_number;
        [StructElement(Position = 10, Size = 8)]
        public string operator_id = "";

        public int CompareTo(JENRInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Running data of the terminal (Data.txt)
    /// </summary>
    public class DataInfo
    {
        [StructElement(Position = 0, Size = 6)]
        public int last_transaction;
        [StructElement(Position = 6, Size = 4)]
        public int batch_number;
        [StructElement(Position = 10, Size = 4)]
        public int transactions_in_batch;

        public int CompareTo(DataInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }
}

namespace ModelData
{
    /// <summary>
    /// Card range of Vector 1
    /// </summary>
    public class Vector1Entry
    {
        /// <summary>
        /// bin_from, bin_to and card_brand span 6+6+2 = 14 characters, the per-element Size that
        /// VectorInfo1.entries declares.
        /// </summary>
        [StructElement(Position = 0, Size = 6)]
        public string bin_from = "";
        [StructElement(Position = 6, Size = 6)]
        public string bin_to = "";
        [StructElement(Position = 12, Size = 2)]
        public int card_brand;
    }
}
