/*
 * Defines the record classes of the club and parameter files as fixed-width layouts: each field's
 * StructElement gives its start Position and its Size, and FieldSise names the count field that
 * sizes an array. The header field has no StructElement, so it is not one of the positioned
 * fields. Each top-level class's CompareTo returns 0 when Helper.IsEquelObjectsData finds the two
 * records equal and 1 otherwise, never a negative value.
 */
using System;
using PRUtility;
using StructSerializer;

namespace Model
{
    /// <summary>
    /// Isracart clubs 3.6.1 (1101.txt)
    /// </summary>
    public class MuadonIsracartInfo_3_6_1
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 3)]
        public int No_entries;
        /// <summary>
        /// Entries are 21 wide, matching M_ISRACART: club_code 0 to 4, club_name 4 to 19,
        /// discount_percent 19 to 21; the array starts at 3, right after the three-wide count.
        /// </summary>
        [StructElement(Position = 3, Size = 21, FieldSise = "No_entries")]
        public M_ISRACART[] ARR_M_ISRACART;

        public int CompareTo(MuadonIsracartInfo_3_6_1 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class M_ISRACART
    {
        [StructElement(Position = 0, Size = 4)]
        public int club_code;
        [StructElement(Position = 4, Size = 15)]
        public string club_name = "";
        [StructElement(Position = 19, Size = 2)]
        public int discount_percent;
    }

    /// <summary>
    /// Leumi Card clubs 3.6.3 (1102.txt)
    /// </summary>
    public class MoadonLeumiCardInfo_3_6_3
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 3)]
        public int No_entries;
        /// <summary>
        /// Entry Size 13 equals the MOADON_LEUMI fields 4 + 6 + 3.
        /// </summary>
        [StructElement(Position = 3, Size = 13, FieldSise = "No_entries")]
        public MOADON_LEUMI[] ARR_M_LEUMI;

        public int CompareTo(MoadonLeumiCardInfo_3_6_3 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class MOADON_LEUMI
    {
        [StructElement(Position = 0, Size = 4)]
        public int club_code;
        [StructElement(Position = 4, Size = 6)]
        public string bin_prefix = "";
        [StructElement(Position = 10, Size = 3)]
        public int points_rate;
    }

    /// <summary>
    /// Cal club numbers by brand 3.6.4 (1103.txt)
    /// </summary>
    public class MesparMoadonCalInfo_3_6_4
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int No_brands;
        /// <summary>
        /// Size 4 covers only brand_code and no_entries of BrandClubs; club_numbers starts at 4 and
        /// has no FieldSise, so this attribute does not set its length.
        /// </summary>
        [StructElement(Position = 2, Size = 4, FieldSise = "No_brands")]
        public BrandClubs[] brand_clubs;

        public int CompareTo(MesparMoadonCalInfo_3_6_4 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class BrandClubs
    {
        /// <summary>
        /// Position in the line after the club numbers of this brand
        /// </summary>
        public int IndexPosirion { get; set; }

        [StructElement(Position = 0, Size = 2)]
        public int brand_code;
        [StructElement(Position = 2, Size = 2)]
        public int no_entries;
        /// <summary>
        /// Starts as an empty array rather than null, so code reading it before parsing gets a
        /// length of 0.
        /// </summary>
        [StructElement(Position = 4, Size = 5)]
        public string[] club_numbers = new string[0];
    }

    /// <summary>
    /// General parameters of the EVM (1005.txt)
    /// </summary>
    public class ParammClalimInfo
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// The four fields run end to end, 4 + 10 + 6 + 6, so a record is 26 wide; max_total_amount
        /// is a long because a width of 10 can hold values beyond the range of int.
        /// </summary>
        [StructElement(Position = 0, Size = 4)]
        public int max_transactions;
        [StructElement(Position = 4, Size = 10)]
        public long max_total_amount;
        [StructElement(Position = 14, Size = 6)]
        public int offline_limit;
        [StructElement(Position = 20, Size = 6)]
        public string parameters_version = "";

        public int CompareTo(ParammClalimInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Tourist card parameters of the acquirer (1004.txt)
    /// </summary>
    public class ParammSolekCartTayarInfo
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// The date takes 8 positions and num_entries 2, so the array begins at 10.
        /// </summary>
        [StructElement(Position = 0, Size = 8)]
        public DateTime parm_tourist_date;
        [StructElement(Position = 8, Size = 2)]
        public int num_entries;
        /// <summary>
        /// Entry Size 13 equals the TouristParams fields 2 + 3 + 8.
        /// </summary>
        [StructElement(Position = 10, Size = 13, FieldSise = "num_entries")]
        public TouristParams[] touristParams;

        public int CompareTo(ParammSolekCartTayarInfo other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class TouristParams
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_brand;
        [StructElement(Position = 2, Size = 3)]
        public string country_code = "";
        [StructElement(Position = 5, Size = 8)]
        public long max_amount;
    }
}
