/*
 * Checks that the vector DAL classes write a record to a file in the test's folder, read it back,
 * format it to a string and parse it again without loss, mostly through the shared RoundTrip
 * helper. A few tests go further: rewriting the same record leaves the file untouched, a file that
 * cannot be read is written over, null strings come back empty, and the 5_90 repetitions switch
 * their fields by card_type_method.
 */
using System;
using System.IO;
using Model;
using ModelData;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    /// <summary>
    /// Derives from TestFolder, so every test writes into its own new folder FP, which is deleted
    /// after the test.
    /// </summary>
    public class VectorTests : TestFolder
    {
        [Fact]
        public void Vector1_RoundTrip()
        {
            var DAL = new Vector1();
            var V = new VectorInfo1
            {
                no_entries = 2,
                entries = new[]
                {
                    new Vector1Entry { bin_from = "458000", bin_to = "458999", card_brand = 2 },
                    new Vector1Entry { bin_from = "012300", bin_to = "012399", card_brand = 11 }
                }
            };
            // The read discards its out value, and RoundTrip compares only the returned record,
            // once from the file and once from the reparsed string.
            RoundTrip(V, R => DAL.WriteToVector1(R, 1, FP), () => DAL.GetVector1(1, out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));

            //the same record is compared with FP's file and not written again; a file that cannot be read is written over
            string FILE = Path.Combine(FP, "1301.txt");
            // An old write time marks the file, so a rewrite by the next call would show up as a
            // changed time.
            File.SetLastWriteTime(FILE, new DateTime(2000, 1, 1));
            Assert.True(DAL.WriteToVector1(V, 1, FP));
            // Writing an equal record still returns true, yet the time stays as set, which shows
            // the file was compared and left alone.
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTime(FILE));
            File.WriteAllText(FILE, "broken line that is longer than the layout");
            Assert.True(DAL.WriteToVector1(V, 1, FP));
            // Equivalence here proves the broken text is gone and the record was written again in
            // full.
            Assert.Equivalent(V, DAL.GetVector1(1, out _, FP), true);
        }

        [Fact]
        public void Vector_5_4_RoundTrip()
        {
            var DAL = new Vector_5_4();
            var V = new VectorInfo_5_4 { terminal_type = 3, terminal_id = "T0012345", currency_code = 376, activation_date = new DateTime(2025, 3, 31) };
            // The compare is strict, so the date must survive the file's text form exactly.
            RoundTrip(V, R => DAL.WriteToVector_5_4(R, FP), () => DAL.GetVector_5_4(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_6_RoundTrip()
        {
            var DAL = new Vector_5_6();
            // The last code has two characters where the others have three, so a shorter code must
            // come back exactly as written.
            var V = new VectorInfo_5_6 { no_entries = 3, service_codes = new[] { "101", "201", "X2" } };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_6(R, FP), () => DAL.GetVector_5_6(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));

            // A null code is then written, and the next assert shows it is read back as an empty
            // string rather than null.
            V.service_codes[2] = null;
            Assert.True(DAL.WriteToVectorInfo_5_6(V, FP));
            Assert.Equal("", DAL.GetVector_5_6(out _, FP).service_codes[2]);
        }

        [Fact]
        public void Vector_5_11_RoundTrip()
        {
            var DAL = new Vector_5_11();
            // A ten-digit amount, above the range of int, checks that large amounts keep every
            // digit through the file and the string.
            var V = new VectorInfo_5_11 { max_amount = 9876543210, max_installments = 36, currency = "ILS" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_11(R, FP), () => DAL.GetVector_5_11(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));

            // The file is broken directly, with no rewrite check first, to show this class also
            // writes over a file it cannot read.
            File.WriteAllText(Path.Combine(FP, "1311.txt"), "broken line that is longer than the layout");
            Assert.True(DAL.WriteToVectorInfo_5_11(V, FP));
            Assert.Equivalent(V, DAL.GetVector_5_11(out _, FP), true);
        }

        [Fact]
        public void Vector_5_12_RoundTrip()
        {
            var DAL = new Vector_5_12();
            var V = new VectorInfo_5_12 { floor_limit = 30000, cvm_limit = 300, acquirer_id = "ISRACARD" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_12(R, FP), () => DAL.GetVector_5_12(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_15_RoundTrip()
        {
            var DAL = new Vector_5_15();
            var V = new VectorInfo_5_15 { effective_date = new DateTime(2026, 12, 1), version = 42, description = "WINTER TABLES" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_15(R, FP), () => DAL.GetVector_5_15(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));

            // A null description is accepted by the write and read back as an empty string, as
            // with the 5_6 service codes.
            V.description = null;
            Assert.True(DAL.WriteToVectorInfo_5_15(V, FP));
            Assert.Equal("", DAL.GetVector_5_15(out _, FP).description);
        }

        [Fact]
        public void Vector_5_18_RoundTrip()
        {
            var DAL = new Vector_5_18();
            var V = new VectorInfo_5_18 { max_offline_count = 15, max_offline_amount = 250000 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_18(R, FP), () => DAL.GetVector_5_18(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_31_RoundTrip()
        {
            var DAL = new Vector_5_31();
            // The Hebrew merchant name checks that non-Latin text survives the write, the file
            // read and the parse.
            var V = new VectorInfo_5_31 { merchant_name = "קפה הגליל", merchant_city = "Haifa" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_31(R, FP), () => DAL.GetVector_5_31(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_34_RoundTrip()
        {
            var DAL = new Vector_5_34();
            var V = new VectorInfo_5_34 { host_phone = "035556677", retry_count = 3, retry_delay = 45 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_34(R, FP), () => DAL.GetVector_5_34(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_41_RoundTrip()
        {
            var DAL = new Vector_5_41();
            var V = new VectorInfo_5_41 { tip_allowed = 1, max_tip_percent = 20 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_41(R, FP), () => DAL.GetVector_5_41(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_44_RoundTrip()
        {
            var DAL = new Vector_5_44();
            var V = new VectorInfo_5_44 { cashback_allowed = 1, max_cashback = 40000 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_44(R, FP), () => DAL.GetVector_5_44(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_64_RoundTrip()
        {
            var DAL = new Vector_5_64();
            var V = new VectorInfo_5_64 { key_index = 7, key_check_value = "A1B2C3" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_64(R, FP), () => DAL.GetVector_5_64(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_80_RoundTrip()
        {
            var DAL = new Vector_5_80();
            var V = new VectorInfo_5_80 { contactless_enabled = 1, contactless_limit = 30000, cvm_required_limit = 30001 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_80(R, FP), () => DAL.GetVector_5_80(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_81_RoundTrip()
        {
            var DAL = new Vector_5_81();
            var V = new VectorInfo_5_81 { aid = "A0000000031010", aid_priority = 1 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_81(R, FP), () => DAL.GetVector_5_81(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_82_RoundTrip()
        {
            var DAL = new Vector_5_82();
            var V = new VectorInfo_5_82 { aid = "A0000000041010", app_version = "0002" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_82(R, FP), () => DAL.GetVector_5_82(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_83_RoundTrip()
        {
            var DAL = new Vector_5_83();
            var V = new VectorInfo_5_83 { aid = "A0000000651010", tac_default = "FC50BCA000" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_83(R, FP), () => DAL.GetVector_5_83(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_90_RoundTrip_RedefinesByCardType()
        {
            var DAL = new Vector_5_90();
            // Each repetition sets only the field set its card_type_method selects: 1 fills
            // methodFields1, 2 fills methodFields2.
            var V = new VectorInfo_5_90
            {
                no_entries = 2,
                repetitions = new[]
                {
                    new Repetition_5_90 { card_brand = 1, card_type_method = 1, methodFields1 = new MethodFields1 { max_installments = 12, min_amount = 150 } },
                    new Repetition_5_90 { card_brand = 2, card_type_method = 2, methodFields2 = new MethodFields2 { credit_days = 30, interest_rate = 4 } }
                }
            };
            // This test skips RoundTrip because the write itself changes V: it fills each
            // method1_or_method2 string from the chosen field set.
            Assert.True(DAL.WriteToVectorInfo_5_90(V, FP));
            // The expected strings put the two method fields side by side with leading zeros, so
            // 12 and 150 give 12150, and 30 and 4 give 03004.
            Assert.Equal("12150", V.repetitions[0].method1_or_method2);
            Assert.Equal("03004", V.repetitions[1].method1_or_method2);
            var READ = DAL.GetVector_5_90(out _, FP);
            // Strict equivalence covers the filled strings too, since they are now part of V.
            Assert.Equivalent(V, READ, true);
            // The read record goes through formatting and parsing, and the parsed repetitions must
            // hold the same two strings.
            var PARSED = DAL.GetObject(DAL.GetDataFromObject(READ));
            Assert.Equal(new[] { "12150", "03004" }, new[] { PARSED.repetitions[0].method1_or_method2, PARSED.repetitions[1].method1_or_method2 });

            // Only the structured field changes here, and method1_or_method2 still holds the old
            // 12150.
            READ.repetitions[0].methodFields1.min_amount = 300;
            Assert.True(DAL.WriteToVectorInfo_5_90(READ, FP));
            var CHANGED = DAL.GetVector_5_90(out _, FP);
            Assert.Equal(300, CHANGED.repetitions[0].methodFields1.min_amount);
            // The new 12300 shows that the write rebuilds the string from methodFields1 instead of
            // keeping the stale one.
            Assert.Equal("12300", CHANGED.repetitions[0].method1_or_method2);
            // A read fills only the field set chosen by card_type_method, so the first repetition
            // has no methodFields2.
            Assert.Null(CHANGED.repetitions[0].methodFields2);
            Assert.Equal(30, CHANGED.repetitions[1].methodFields2.credit_days);
        }

        [Fact]
        public void Vector_5_91_RoundTrip()
        {
            var DAL = new Vector_5_91();
            var V = new VectorInfo_5_91 { receipt_lines = 3, receipt_header = "THANK YOU FOR SHOPPING" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_91(R, FP), () => DAL.GetVector_5_91(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_92_RoundTrip()
        {
            var DAL = new Vector_5_92();
            var V = new VectorInfo_5_92 { receipt_footer = "SEE YOU SOON" };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_92(R, FP), () => DAL.GetVector_5_92(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_93_RoundTrip()
        {
            var DAL = new Vector_5_93();
            var V = new VectorInfo_5_93 { language = 2, print_copies = 2 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_93(R, FP), () => DAL.GetVector_5_93(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void Vector_5_97_RoundTrip()
        {
            var DAL = new Vector_5_97();
            // Closing round trip for 5_97, where both a date and a version number have to come
            // back unchanged.
            var V = new VectorInfo_5_97 { last_update = new DateTime(2026, 11, 30), parameters_version = 120 };
            RoundTrip(V, R => DAL.WriteToVectorInfo_5_97(R, FP), () => DAL.GetVector_5_97(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }
    }
}
