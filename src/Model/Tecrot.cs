/*
 * Floor-limit tables: each record holds an entry count followed by an array of repeated elements,
 * and some element classes nest further arrays of fixed count. For an array field the
 * StructElement Size is the width of one element, so it must equal the sum of that element class's
 * own field widths. CompareTo compares by reflection via Helper.IsEquelObjectsData, which descends
 * into arrays element by element.
 */
using PRUtility;
using StructSerializer;
using EarthquakeInformationInside;

namespace Model
{
    /// <summary>
    /// Card floor limits 4.1 (1201.txt)
    /// </summary>
    public class TecrotCartPLInfo_4_1
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// 22 = card_type 2 + transaction_type 2 + three 6-character shekel_floor amounts (Occurs =
        /// 3, 18 characters). The array starts null; two null arrays compare equal, but null and an
        /// empty array do not.
        /// </summary>
        [StructElement(Position = 2, Size = 22)]
        public Floor_Defs[] floor_defs;

        public int CompareTo(TecrotCartPLInfo_4_1 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class Floor_Defs
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_type;
        [StructElement(Position = 2, Size = 2)]
        public int transaction_type;
        /// <summary>
        /// Occurs = 3 fixes the element count, so this array fills characters 4-21 of each
        /// 22-character Floor_Defs element.
        /// </summary>
        [StructElement(Position = 4, Size = 6, Occurs = 3)]
        public Shekel_Floor[] shekel_floor;
    }

    public class Shekel_Floor
    {
        [StructElement(Position = 0, Size = 6)]
        public int floor_amount;
    }

    /// <summary>
    /// Floor limits of method one 4.3 (1203.txt)
    /// </summary>
    public class TecrotShitaOneInfo_4_3
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// 24 = card_type 2 + card_name 10 + two 6-character amounts (Occurs = 2, 12 characters).
        /// </summary>
        [StructElement(Position = 2, Size = 24)]
        public LocalFloorsTSO[] local_floorsTSO;

        public int CompareTo(TecrotShitaOneInfo_4_3 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class LocalFloorsTSO
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_type;
        [StructElement(Position = 2, Size = 10)]
        public string card_name = "";
        [StructElement(Position = 12, Size = 6, Occurs = 2)]
        public Shekel_FloorTSO[] shekel_floorTSO;
    }

    public class Shekel_FloorTSO
    {
        [StructElement(Position = 0, Size = 6)]
        public int floor_amount;
    }

    /// <summary>
    /// Floor limits of method zero 4.2 (1202.txt)
    /// </summary>
    public class TecrotShitaZeroInfo_4_2
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// 8 = card_type 2 + floor_amount 6 of LocalFloors, declared in the
        /// EarthquakeInformationInside namespace imported at the top.
        /// </summary>
        [StructElement(Position = 2, Size = 8)]
        public LocalFloors[] local_floors;

        public int CompareTo(TecrotShitaZeroInfo_4_2 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Tourist card floor limits 4.4 (1204.txt)
    /// </summary>
    public class TekrotCartTayarInfo_4_4
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// 8 = card_brand 2 + floor_amount 6 of CartTayarFloor.
        /// </summary>
        [StructElement(Position = 2, Size = 8)]
        public CartTayarFloor[] tayar_floors;

        public int CompareTo(TekrotCartTayarInfo_4_4 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    public class CartTayarFloor
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_brand;
        [StructElement(Position = 2, Size = 6)]
        public int floor_amount;
    }
}

namespace EarthquakeInformationInside
{
    public class LocalFloors
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_type;
        [StructElement(Position = 2, Size = 6)]
        public int floor_amount;
    }
}
