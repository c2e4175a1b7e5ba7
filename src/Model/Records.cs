/*
 * Record models for terminal data, download descriptions and table validity periods, each laid out
 * as a fixed-width line by StructElement offsets. Only DynamicMishudarMasofInfo puts its
 * HeaderInfo inside the line, at 0-11. The other records keep the header as a field with no
 * attribute, so their bodies start at offset 0. CompareTo compares by reflection through
 * Helper.IsEquelObjectsData, so header fields count toward equality even where they are not part
 * of the line.
 */
using System;
using PRUtility;
using StructSerializer;

namespace Model
{
    /// <summary>
    /// Dynamic terminal data (1002.txt); the header stands in front of the body only in the old files
    /// </summary>
    public class DynamicMishudarMasofInfo
    {
        /// <summary>
        /// Size 12 equals HeaderInfo's own layout of 4+1+2+1+4 characters, so the body fields begin
        /// right after it, at 12.
        /// </summary>
        [StructElement(Position = 0, Size = 12)]
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// Eight characters fit the yyyyMMdd form that Helper.GetStringFromShortDate and
        /// GetShortDate use for "F".
        /// </summary>
        [StructElement(Position = 12, Size = 8)]
        public DateTime date;
        [StructElement(Position = 20, Size = 6)]
        public int time;
        [StructElement(Position = 26, Size = 4)]
        public int BlackListGen;
        [StructElement(Position = 30, Size = 6)]
        public int USD_rate;
        [StructElement(Position = 36, Size = 10)]
        public string Filler = "";

        public int CompareTo(DynamicMishudarMasofInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Download 1802 (1802.txt)
    /// </summary>
    public class DownloadInfo_1802
    {
        /// <summary>
        /// With no StructElement, Helper.GetHeaderTypes skips this header, and file_type is the
        /// first field cut from the line.
        /// </summary>
        public HeaderDownloadInfo header = new HeaderDownloadInfo();
        [StructElement(Position = 0, Size = 2)]
        public int file_type;
        /// <summary>
        /// A 10-digit width needs long: 9999999999 is above int.MaxValue, 2147483647.
        /// </summary>
        [StructElement(Position = 2, Size = 10)]
        public long file_size;
        [StructElement(Position = 12, Size = 20)]
        public string file_name = "";

        public int CompareTo(DownloadInfo_1802 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Validity of the Cal tables 6.2 (1058.txt)
    /// </summary>
    public class TkefimCalInfo_6_2
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 8)]
        public DateTime valid_from;
        [StructElement(Position = 8, Size = 8)]
        public DateTime valid_to;
        [StructElement(Position = 16, Size = 4)]
        public int table_version;

        public int CompareTo(TkefimCalInfo_6_2 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Validity of the Isracart tables 6.1 (1056.txt)
    /// </summary>
    public class TkefimIsraInfo_6_1
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 8)]
        public DateTime valid_from;
        [StructElement(Position = 8, Size = 8)]
        public DateTime valid_to;
        [StructElement(Position = 16, Size = 4)]
        public int table_version;

        public int CompareTo(TkefimIsraInfo_6_1 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Future validity 6.3 (1059.txt to 1066.txt by message number)
    /// </summary>
    public class TkefimFutureInfo_6_3
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 8)]
        public DateTime valid_from;
        [StructElement(Position = 8, Size = 4)]
        public int table_version;

        public int CompareTo(TkefimFutureInfo_6_3 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }
}
