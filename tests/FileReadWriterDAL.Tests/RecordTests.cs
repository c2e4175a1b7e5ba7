/*
 * Round-trip and file-content tests for the record DALs. Most tests build one record with known
 * values and hand RoundTrip five things: a lambda that writes the record under FP, one that reads
 * it back, the DAL's record-to-text method and its text-to-record method. The other tests check
 * three things: the characters that the path-less writers put in a file, that each such writer
 * creates its own missing file, and that TkefimFuture_6_3 chooses its file from a message number.
 * Every test makes its own new DAL object.
 */
using System;
using System.IO;
using System.Linq;
using EarthquakeInformationInside;
using Model;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    public class RecordTests : TestFolder
    {
        [Fact]
        public void DynamicMishudarMasof_RoundTrip()
        {
            var DAL = new DynamicMishudarMasof();
            // The record mixes a date, numbers and a one-character Filler. The round trip
            // therefore covers the date layout, numbers that the next test shows are zero-padded
            // on the left, and a text field much shorter than its width.
            var D = new DynamicMishudarMasofInfo { date = new DateTime(2026, 12, 10), time = 93015, BlackListGen = 118, USD_rate = 3650, Filler = "X" };
            // The read lambda drops the error text through out _, so a failed read shows only in
            // the record it returns.
            RoundTrip(D, R => DAL.WriteChangesToMishudarMasof(R, FP), () => DAL.GetDynamicMishudarMasof(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }

        [Fact]
        public void DynamicMishudarMasof_OldWriter_PutsHeaderInFrontAndWritesTheDollarRate()
        {
            var DAL = new DynamicMishudarMasof();
            // This write uses a path and creates 1002.txt under FP with 118 and 3650. The
            // path-less WriteChangesToMishudarMasof1 below must then replace those values, as the
            // read of that same file shows.
            Assert.True(DAL.WriteChangesToMishudarMasof(new DynamicMishudarMasofInfo { date = new DateTime(2026, 12, 10), time = 93015, BlackListGen = 118, USD_rate = 3650 }, FP));
            var NEW = new DynamicMishudarMasofInfo { date = new DateTime(2026, 12, 11), time = 80000, BlackListGen = 119, USD_rate = 3712 };
            Assert.True(DAL.WriteChangesToMishudarMasof1(NEW));
            string LINE = File.ReadAllText(Path.Combine(FP, "1002.txt"));
            // The line opens with twelve '0' characters, the same width as HeaderInfo's fields
            // (4+1+2+1+4). Next comes the new record's date as yyMMdd, left-padded with '0' to
            // eight characters.
            Assert.Equal("000000000000" + "00261211", LINE.Substring(0, 20));
            // BlackListGen 119 is four digits at offset 26 and USD_rate 3712 is six digits at
            // offset 30, each zero-padded on the left. So the second record's values replaced the
            // first record's 118 and 3650.
            Assert.Equal("0119", LINE.Substring(26, 4));
            Assert.Equal("003712", LINE.Substring(30, 6));
        }

        [Fact]
        public void OldWriters_CreateTheirMissingFile()
        {
            //each DAL is pointed at FP by a read of its missing file, then its old writer creates the file
            var LEUMI = new MoadonLeumiCard();
            // Each DAL below takes the same two steps. The read's error is dropped because the
            // file is known to be missing, and the path-less write that follows must return true.
            LEUMI.GetMoadonLeumiCard(out _, FP);
            Assert.True(LEUMI.WriteMoadonLeumiCard1(new MoadonLeumiCardInfo_3_6_3 { No_entries = 1, ARR_M_LEUMI = new[] { new MOADON_LEUMI { club_code = 301, bin_prefix = "532610", points_rate = 15 } } }));
            var V6 = new Vector_5_6();
            V6.GetVector_5_6(out _, FP);
            Assert.True(V6.WriteToVectorInfo_5_6x(new VectorInfo_5_6 { no_entries = 1, service_codes = new[] { "101" } }));
            // Deleting 1306.txt makes the second Vector_5_6 writer, WriteToVectorInfo_5_61x,
            // create the file itself rather than rewrite the one left by WriteToVectorInfo_5_6x.
            File.Delete(Path.Combine(FP, "1306.txt"));
            Assert.True(V6.WriteToVectorInfo_5_61x(new VectorInfo_5_6 { no_entries = 2, service_codes = new[] { "101", "X2" } }));
            // The line ends with the count 02 and then each service code in three characters:
            // "101", and "X2" padded with a blank to "X2 ".
            Assert.EndsWith("02101X2 ", File.ReadAllText(Path.Combine(FP, "1306.txt")));
            var CART_PL = new TecrotCartPL();
            CART_PL.GetTecrotCartPL(out _, FP);
            // The floor definition holds three default Shekel_Floor entries, the same count used
            // in TecrotCartPL_RoundTrip. The TecrotShitaOne record below takes two Shekel_FloorTSO
            // entries.
            Assert.True(CART_PL.WriteToTecrotCartPL1(new TecrotCartPLInfo_4_1 { no_entries = 1, floor_defs = new[] { new Floor_Defs { card_type = 1, shekel_floor = new[] { new Shekel_Floor(), new Shekel_Floor(), new Shekel_Floor() } } } }));
            var ISRACART = new MuadonIsracart();
            ISRACART.GetMuadonIsracart(out _, FP);
            Assert.True(ISRACART.WriteMuadonIsracart1(new MuadonIsracartInfo_3_6_1 { No_entries = 1, ARR_M_ISRACART = new[] { new M_ISRACART { club_code = 88, club_name = "TRAVEL" } } }));
            var CLALIM = new ParammClalim();
            CLALIM.GetParammClalim(out _, FP);
            Assert.True(CLALIM.WriteParammClalim1(new ParammClalimInfo { max_transactions = 999 }));
            var SHITA_ONE = new TecrotShitaOne();
            SHITA_ONE.GetTecrotShitaOne(out _, FP);
            Assert.True(SHITA_ONE.WriteToTecrotShitaOne1(new TecrotShitaOneInfo_4_3 { no_entries = 1, local_floorsTSO = new[] { new LocalFloorsTSO { card_type = 1, shekel_floorTSO = new[] { new Shekel_FloorTSO(), new Shekel_FloorTSO() } } } }));
            var SHITA_ZERO = new TecrotShitaZero();
            SHITA_ZERO.GetTecrotShitaZero(out _, FP);
            Assert.True(SHITA_ZERO.WriteToTecrotShitaZero1(new TecrotShitaZeroInfo_4_2 { no_entries = 1, local_floors = new[] { new LocalFloors { card_type = 1, floor_amount = 250 } } }));
            var SOLEK = new ParammSolekCartTayar();
            SOLEK.GetParammSolekCartTayar(out _, FP);
            Assert.True(SOLEK.WriteParammSolekCartTayar1(new ParammSolekCartTayarInfo { num_entries = 1, touristParams = new[] { new TouristParams { card_brand = 1, country_code = "USA" } } }));
            var MASOF = new DynamicMishudarMasof();
            MASOF.GetDynamicMishudarMasof(out _, FP);
            // Only date and BlackListGen are set, so time and USD_rate keep their default values.
            Assert.True(MASOF.WriteChangesToMishudarMasof1(new DynamicMishudarMasofInfo { date = new DateTime(2026, 12, 11), BlackListGen = 119 }));
            var V4 = new Vector_5_4();
            V4.GetVector_5_4(out _, FP);
            Assert.True(V4.WriteToVector_5_4x(new VectorInfo_5_4 { terminal_type = 3, terminal_id = "T0012345" }));
            var TAYAR = new TekrotCartTayar();
            TAYAR.GetTekrotCartTayar(out _, FP);
            Assert.True(TAYAR.WriteToTekrotCartTayar1(new TekrotCartTayarInfo_4_4 { no_entries = 1, tayar_floors = new[] { new CartTayarFloor { card_brand = 1, floor_amount = 80000 } } }));
            // Eleven DALs wrote one file each, and 1306.txt was deleted and then written again, so
            // FP must hold exactly eleven files. If two DALs shared a file name, the count would
            // be lower.
            Assert.Equal(11, Directory.GetFiles(FP).Length);
        }

        [Fact]
        public void MuadonIsracart_RoundTrip()
        {
            var DAL = new MuadonIsracart();
            // The first club name is Hebrew text, so this round trip also checks that non-Latin
            // characters survive the file's code page.
            var M = new MuadonIsracartInfo_3_6_1
            {
                No_entries = 2,
                ARR_M_ISRACART = new[]
                {
                    new M_ISRACART { club_code = 1201, club_name = "מועדון כוכב", discount_percent = 5 },
                    new M_ISRACART { club_code = 88, club_name = "TRAVEL", discount_percent = 10 }
                }
            };
            RoundTrip(M, R => DAL.WriteMuadonIsracart(R, FP), () => DAL.GetMuadonIsracart(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }

        [Fact]
        public void MoadonLeumiCard_RoundTrip()
        {
            var DAL = new MoadonLeumiCard();
            var M = new MoadonLeumiCardInfo_3_6_3
            {
                No_entries = 2,
                ARR_M_LEUMI = new[]
                {
                    new MOADON_LEUMI { club_code = 301, bin_prefix = "532610", points_rate = 15 },
                    new MOADON_LEUMI { club_code = 302, bin_prefix = "458003", points_rate = 20 }
                }
            };
            RoundTrip(M, R => DAL.WriteMoadonLeumiCard(R, FP), () => DAL.GetMoadonLeumiCard(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }

        [Fact]
        public void MesparMoadonCal_RoundTrip()
        {
            var DAL = new MesparMoadonCal();
            var M = new MesparMoadonCalInfo_3_6_4
            {
                No_brands = 2,
                brand_clubs = new[]
                {
                    new BrandClubs { brand_code = 2, no_entries = 3, club_numbers = new[] { "10001", "10002", "207" } },
                    new BrandClubs { brand_code = 6, no_entries = 1, club_numbers = new[] { "55555" } }
                }
            };
            RoundTrip(M, R => DAL.WriteToMesparMoadonCal(R, FP), () => DAL.GetMesparMoadonCal(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));

            // A null club number is written and read again. The reader gives "" for it, because a
            // string field takes the trimmed text of its slot and a blank slot trims to empty.
            M.brand_clubs[1].club_numbers[0] = null;
            Assert.True(DAL.WriteToMesparMoadonCal(M, FP));
            Assert.Equal("", DAL.GetMesparMoadonCal(out _, FP).brand_clubs[1].club_numbers[0]);
        }

        [Fact]
        public void ParammClalim_RoundTrip()
        {
            var DAL = new ParammClalim();
            // 5000000000 is larger than int.MaxValue, so max_total_amount has a wider type and the
            // value must fit its field width. parameters_version mixes a letter, a dot and digits.
            var P = new ParammClalimInfo { max_transactions = 999, max_total_amount = 5000000000, offline_limit = 150000, parameters_version = "V2.7" };
            RoundTrip(P, R => DAL.WriteParammClalim(R, FP), () => DAL.GetParammClalim(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }

        [Fact]
        public void ParammSolekCartTayar_RoundTrip()
        {
            var DAL = new ParammSolekCartTayar();
            // The two tourist entries have amounts of seven and three digits, which checks that
            // short numbers are zero-padded and read back as the same value.
            var P = new ParammSolekCartTayarInfo
            {
                parm_tourist_date = new DateTime(2026, 6, 1),
                num_entries = 2,
                touristParams = new[]
                {
                    new TouristParams { card_brand = 1, country_code = "USA", max_amount = 2500000 },
                    new TouristParams { card_brand = 4, country_code = "FRA", max_amount = 900 }
                }
            };
            RoundTrip(P, R => DAL.WriteParammSolekCartTayar(R, FP), () => DAL.GetParammSolekCartTayar(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }

        [Fact]
        public void TecrotCartPL_RoundTrip()
        {
            var DAL = new TecrotCartPL();
            // Each floor definition holds three Shekel_Floor entries with amounts from 0 to
            // 999999. This checks that nested arrays of records are written and read back in
            // order.
            var T = new TecrotCartPLInfo_4_1
            {
                no_entries = 2,
                floor_defs = new[]
                {
                    new Floor_Defs { card_type = 1, transaction_type = 1, shekel_floor = new[] { new Shekel_Floor { floor_amount = 300 }, new Shekel_Floor { floor_amount = 500 }, new Shekel_Floor { floor_amount = 999999 } } },
                    new Floor_Defs { card_type = 2, transaction_type = 8, shekel_floor = new[] { new Shekel_Floor { floor_amount = 0 }, new Shekel_Floor { floor_amount = 40 }, new Shekel_Floor { floor_amount = 41 } } }
                }
            };
            RoundTrip(T, R => DAL.WriteToTecrotCartPL(R, FP), () => DAL.GetTecrotCartPL(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TecrotShitaZero_RoundTrip()
        {
            var DAL = new TecrotShitaZero();
            var T = new TecrotShitaZeroInfo_4_2
            {
                no_entries = 2,
                local_floors = new[] { new LocalFloors { card_type = 1, floor_amount = 250 }, new LocalFloors { card_type = 3, floor_amount = 120000 } }
            };
            RoundTrip(T, R => DAL.WriteToTecrotShitaZero(R, FP), () => DAL.GetTecrotShitaZero(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TecrotShitaOne_RoundTrip()
        {
            var DAL = new TecrotShitaOne();
            // card_name is Latin in one row and Hebrew in the other, inside a nested record that
            // also holds an array.
            var T = new TecrotShitaOneInfo_4_3
            {
                no_entries = 2,
                local_floorsTSO = new[]
                {
                    new LocalFloorsTSO { card_type = 1, card_name = "VISA", shekel_floorTSO = new[] { new Shekel_FloorTSO { floor_amount = 100 }, new Shekel_FloorTSO { floor_amount = 200 } } },
                    new LocalFloorsTSO { card_type = 2, card_name = "ישראכרט", shekel_floorTSO = new[] { new Shekel_FloorTSO { floor_amount = 300 }, new Shekel_FloorTSO { floor_amount = 400 } } }
                }
            };
            RoundTrip(T, R => DAL.WriteToTecrotShitaOne(R, FP), () => DAL.GetTecrotShitaOne(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TekrotCartTayar_RoundTrip()
        {
            var DAL = new TekrotCartTayar();
            var T = new TekrotCartTayarInfo_4_4
            {
                no_entries = 2,
                tayar_floors = new[] { new CartTayarFloor { card_brand = 1, floor_amount = 80000 }, new CartTayarFloor { card_brand = 2, floor_amount = 65000 } }
            };
            RoundTrip(T, R => DAL.WriteToTekrotCartTayar(R, FP), () => DAL.GetTekrotCartTayar(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TkefimCal_6_2_RoundTrip()
        {
            var DAL = new TkefimCal_6_2();
            // The record has two DateTime fields and a number, so the read must rebuild both dates
            // from their fixed-width text.
            var T = new TkefimCalInfo_6_2 { valid_from = new DateTime(2026, 1, 1), valid_to = new DateTime(2026, 12, 31), table_version = 12 };
            RoundTrip(T, R => DAL.WriteTkefimCal(R, FP), () => DAL.GetTkefimCal(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TkefimIsra_6_1_RoundTrip()
        {
            var DAL = new TkefimIsra_6_1();
            var T = new TkefimIsraInfo_6_1 { valid_from = new DateTime(2026, 2, 1), valid_to = new DateTime(2027, 1, 31), table_version = 3 };
            RoundTrip(T, R => DAL.WriteTkefimIsra(R, FP), () => DAL.GetTkefimIsra(out _, FP), DAL.GetDataFromObject, D => DAL.GetObject(D));
        }

        [Fact]
        public void TkefimFuture_6_3_MessageNumberPicksTheFile()
        {
            // The constructor, the write and the read all take message number 4. After the round
            // trip the only file under FP is 1060.txt, so that number alone chose the file name.
            var DAL = new TkefimFuture_6_3(4);
            var T = new TkefimFutureInfo_6_3 { valid_from = new DateTime(2027, 1, 1), table_version = 14 };
            RoundTrip(T, R => DAL.WriteTkefimFuture(R, FP, 4), () => DAL.GetTkefimFuture(out _, FP, 4), DAL.GetDataFromObject, D => DAL.GetObject(D));
            Assert.Equal(new[] { "1060.txt" }, Directory.GetFiles(FP).Select(Path.GetFileName));
        }

        [Fact]
        public void Download_1802_RoundTrip()
        {
            var DAL = new Download_1802();
            // file_size 1048576 fills seven digits and file_name holds '_' and '.', so both number
            // width and punctuation in text are covered.
            var D = new DownloadInfo_1802 { file_type = 5, file_size = 1048576, file_name = "EMV_PARAMS.BIN" };
            RoundTrip(D, R => DAL.WriteToDownload_1802(R, FP), () => DAL.GetDownload_1802(out _, FP), DAL.GetDataFromObject, T => DAL.GetObject(T));
        }
    }
}
