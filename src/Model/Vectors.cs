/*
 * Models of the parameter vectors, one class per vector file. Each class keeps a HeaderInfo with
 * no StructElement attribute. Because of that, body offsets start at 0 and Helper.GetHeaderTypes
 * returns only the body fields, while CompareTo still compares the header through
 * Helper.IsEquelObjectsData. Vectors 1, 5.6 and 5.90 hold a count followed by an array whose Size
 * is the width of one element; the rest are flat records of numbers, strings and dates.
 */
using System;
using PRUtility;
using StructSerializer;

namespace Model
{
    /// <summary>
    /// Vector 1 (1301.txt): card ranges
    /// </summary>
    public class VectorInfo1
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// Each ModelData.Vector1Entry is 14 characters wide, and the array begins at 2, right
        /// after the 2-character no_entries.
        /// </summary>
        [StructElement(Position = 2, Size = 14)]
        public ModelData.Vector1Entry[] entries;

        /// <summary>
        /// Returns 0 on equal data and 1 otherwise, never a negative value. A null other also gives
        /// 1, and arrays that are null on both sides count as equal.
        /// </summary>
        public int CompareTo(VectorInfo1 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.4 (1304.txt): terminal
    /// </summary>
    public class VectorInfo_5_4
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int terminal_type;
        [StructElement(Position = 2, Size = 8)]
        public string terminal_id = "";
        [StructElement(Position = 10, Size = 3)]
        public int currency_code;
        /// <summary>
        /// activation_date fills 13-20, after terminal_type 0-1, terminal_id 2-9 and currency_code
        /// 10-12. On a shorter line Helper.GetHeaderTypes gives trailing fields as empty or partial
        /// strings.
        /// </summary>
        [StructElement(Position = 13, Size = 8)]
        public DateTime activation_date;

        public int CompareTo(VectorInfo_5_4 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.6 (1306.txt): service codes
    /// </summary>
    public class VectorInfo_5_6
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// Size 3 is the width of one service code, so n codes take 3·n characters after the
        /// 2-character count.
        /// </summary>
        [StructElement(Position = 2, Size = 3)]
        public string[] service_codes;

        public int CompareTo(VectorInfo_5_6 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.11 (1311.txt): transaction ceiling
    /// </summary>
    public class VectorInfo_5_11
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// Ten digits need long, since 9999999999 is above int.MaxValue (2147483647).
        /// max_installments and currency follow at 10-11 and 12-14.
        /// </summary>
        [StructElement(Position = 0, Size = 10)]
        public long max_amount;
        [StructElement(Position = 10, Size = 2)]
        public int max_installments;
        [StructElement(Position = 12, Size = 3)]
        public string currency = "";

        public int CompareTo(VectorInfo_5_11 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.12 (1312.txt): floor limits
    /// </summary>
    public class VectorInfo_5_12
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// Two 6-character amounts at 0-5 and 6-11 come before the 8-character acquirer_id at
        /// 12-19, a 20-character body.
        /// </summary>
        [StructElement(Position = 0, Size = 6)]
        public int floor_limit;
        [StructElement(Position = 6, Size = 6)]
        public int cvm_limit;
        [StructElement(Position = 12, Size = 8)]
        public string acquirer_id = "";

        public int CompareTo(VectorInfo_5_12 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.15 (1315.txt): parameters version
    /// </summary>
    public class VectorInfo_5_15
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// Eight characters hold the yyyyMMdd form of Helper's "F" format; the 6-character yyMMdd
        /// form would leave two characters over.
        /// </summary>
        [StructElement(Position = 0, Size = 8)]
        public DateTime effective_date;
        [StructElement(Position = 8, Size = 4)]
        public int version;
        [StructElement(Position = 12, Size = 20)]
        public string description = "";

        public int CompareTo(VectorInfo_5_15 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.18 (1318.txt): offline limits
    /// </summary>
    public class VectorInfo_5_18
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 3)]
        public int max_offline_count;
        /// <summary>
        /// Size 10 again calls for long, while the count before it takes only 3 digits, 0 to 999.
        /// </summary>
        [StructElement(Position = 3, Size = 10)]
        public long max_offline_amount;

        public int CompareTo(VectorInfo_5_18 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.31 (1331.txt): merchant
    /// </summary>
    public class VectorInfo_5_31
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 20)]
        public string merchant_name = "";
        [StructElement(Position = 20, Size = 15)]
        public string merchant_city = "";

        public int CompareTo(VectorInfo_5_31 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.34 (1334.txt): host connection
    /// </summary>
    public class VectorInfo_5_34
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// The phone is kept as 12 characters of text rather than a number.
        /// </summary>
        [StructElement(Position = 0, Size = 12)]
        public string host_phone = "";
        /// <summary>
        /// One digit allows 0 to 9 retries, and the 3-digit retry_delay allows 0 to 999.
        /// </summary>
        [StructElement(Position = 12, Size = 1)]
        public int retry_count;
        [StructElement(Position = 13, Size = 3)]
        public int retry_delay;

        public int CompareTo(VectorInfo_5_34 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.41 (1341.txt): tips
    /// </summary>
    public class VectorInfo_5_41
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 1)]
        public int tip_allowed;
        /// <summary>
        /// A one-character flag at 0 is followed by a two-digit percent, 0 to 99.
        /// </summary>
        [StructElement(Position = 1, Size = 2)]
        public int max_tip_percent;

        public int CompareTo(VectorInfo_5_41 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.44 (1344.txt): cashback
    /// </summary>
    public class VectorInfo_5_44
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 1)]
        public int cashback_allowed;
        /// <summary>
        /// The 8-digit limit, up to 99999999, sits at 1-8 after the one-character flag.
        /// </summary>
        [StructElement(Position = 1, Size = 8)]
        public long max_cashback;

        public int CompareTo(VectorInfo_5_44 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.64 (1364.txt): PIN key
    /// </summary>
    public class VectorInfo_5_64
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int key_index;
        /// <summary>
        /// key_index is a two-digit int, 0 to 99, and the 6-character check value is kept as text.
        /// </summary>
        [StructElement(Position = 2, Size = 6)]
        public string key_check_value = "";

        public int CompareTo(VectorInfo_5_64 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.80 (1380.txt): contactless
    /// </summary>
    public class VectorInfo_5_80
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 1)]
        public int contactless_enabled;
        /// <summary>
        /// Two 8-digit longs at 1-8 and 9-16 follow the one-character flag, a 17-character body.
        /// </summary>
        [StructElement(Position = 1, Size = 8)]
        public long contactless_limit;
        [StructElement(Position = 9, Size = 8)]
        public long cvm_required_limit;

        public int CompareTo(VectorInfo_5_80 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.81 (1381.txt): application priority
    /// </summary>
    public class VectorInfo_5_81
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// aid takes 16 characters in each of Vectors 5.81, 5.82 and 5.83, so the field after it
        /// starts at 16 in all three.
        /// </summary>
        [StructElement(Position = 0, Size = 16)]
        public string aid = "";
        [StructElement(Position = 16, Size = 2)]
        public int aid_priority;

        public int CompareTo(VectorInfo_5_81 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.82 (1382.txt): application version
    /// </summary>
    public class VectorInfo_5_82
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 16)]
        public string aid = "";
        [StructElement(Position = 16, Size = 4)]
        public string app_version = "";

        public int CompareTo(VectorInfo_5_82 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.83 (1383.txt): terminal action code
    /// </summary>
    public class VectorInfo_5_83
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 16)]
        public string aid = "";
        [StructElement(Position = 16, Size = 10)]
        public string tac_default = "";

        public int CompareTo(VectorInfo_5_83 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.90 (1390.txt): payment methods by card type
    /// </summary>
    public class VectorInfo_5_90
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        /// <summary>
        /// 8 = card_brand 2 + card_type_method 1 + method1_or_method2 5 of Repetition_5_90.
        /// </summary>
        [StructElement(Position = 2, Size = 8)]
        public Repetition_5_90[] repetitions;

        public int CompareTo(VectorInfo_5_90 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.91 (1391.txt): receipt header
    /// </summary>
    public class VectorInfo_5_91
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 2)]
        public int receipt_lines;
        /// <summary>
        /// A single 30-character field; receipt_lines is a separate 2-digit value at 0-1 and does
        /// not change this width.
        /// </summary>
        [StructElement(Position = 2, Size = 30)]
        public string receipt_header = "";

        public int CompareTo(VectorInfo_5_91 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.92 (1392.txt): receipt footer
    /// </summary>
    public class VectorInfo_5_92
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// The footer is one 30-character field, the same width as receipt_header in Vector 5.91.
        /// </summary>
        [StructElement(Position = 0, Size = 30)]
        public string receipt_footer = "";

        public int CompareTo(VectorInfo_5_92 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.93 (1393.txt): printing
    /// </summary>
    public class VectorInfo_5_93
    {
        public HeaderInfo header = new HeaderInfo();
        /// <summary>
        /// Two one-digit settings at 0 and 1, each 0 to 9.
        /// </summary>
        [StructElement(Position = 0, Size = 1)]
        public int language;
        [StructElement(Position = 1, Size = 1)]
        public int print_copies;

        public int CompareTo(VectorInfo_5_93 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Vector 5.97 (1397.txt): last update
    /// </summary>
    public class VectorInfo_5_97
    {
        public HeaderInfo header = new HeaderInfo();
        [StructElement(Position = 0, Size = 8)]
        public DateTime last_update;
        /// <summary>
        /// parameters_version is a 6-digit int after the 8-character date, so the body is 14
        /// characters.
        /// </summary>
        [StructElement(Position = 8, Size = 6)]
        public int parameters_version;

        public int CompareTo(VectorInfo_5_97 other)
        {
            return Helper.IsEquelObjectsData(this, other) ? 0 : 1;
        }
    }

    /// <summary>
    /// Element of Vector 5.90: method1_or_method2 holds MethodFields1 or MethodFields2 by card_type_method
    /// </summary>
    public class Repetition_5_90
    {
        [StructElement(Position = 0, Size = 2)]
        public int card_brand;
        [StructElement(Position = 2, Size = 1)]
        public int card_type_method;
        /// <summary>
        /// Raw 5-character text. Its width equals both MethodFields1 (2+3) and MethodFields2 (3+2),
        /// so either layout covers the whole field.
        /// </summary>
        [StructElement(Position = 3, Size = 5)]
        public string method1_or_method2 = "";
        /// <summary>
        /// Neither typed view has a StructElement, so Helper.GetHeaderTypes cuts out only the three
        /// attributed fields. IsEquelObjectsData still compares these two, and null on both sides
        /// counts as equal.
        /// </summary>
        public MethodFields1 methodFields1;
        public MethodFields2 methodFields2;
    }

    /// <summary>
    /// method1_or_method2 of card type method 1
    /// </summary>
    public class MethodFields1
    {
        [StructElement(Position = 0, Size = 2)]
        public int max_installments;
        /// <summary>
        /// max_installments at 0-1 and min_amount at 2-4 fill the 5 characters of
        /// method1_or_method2.
        /// </summary>
        [StructElement(Position = 2, Size = 3)]
        public int min_amount;
    }

    /// <summary>
    /// method1_or_method2 of card type method 2
    /// </summary>
    public class MethodFields2
    {
        [StructElement(Position = 0, Size = 3)]
        public int credit_days;
        /// <summary>
        /// credit_days at 0-2 and interest_rate at 3-4 fill the same 5-character width as
        /// MethodFields1.
        /// </summary>
        [StructElement(Position = 3, Size = 2)]
        public int interest_rate;
    }
}
