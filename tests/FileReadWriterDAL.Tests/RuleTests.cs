/*
 * Tests the rules shared by the record DALs and the generic serializer. A write creates a missing
 * file, leaves the file of an equal record untouched and rewrites a changed one. A line longer
 * than the layout, or blank data, reads as null, and a short line reads with defaults past its
 * end. A Tandem read maps letters to Hebrew. AmountsRecord and AmountsEntry are test layouts for
 * number arrays, nested records and null strings.
 */
using System;
using System.IO;
using Model;
using StructSerializer;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    /// <summary>
    /// A test layout with no_entries 2 and two elements in each array. amounts fills offsets 2 to 9
    /// in two four-character slots and ends where name starts at 10. entries fills two 8-character
    /// slots from 14, so the line is 30 characters long.
    /// </summary>
    public class AmountsRecord
    {
        [StructElement(Position = 0, Size = 2)]
        public int no_entries;
        [StructElement(Position = 2, Size = 4)]
        public int[] amounts;
        [StructElement(Position = 10, Size = 4)]
        public string name;
        [StructElement(Position = 14, Size = 8)]
        public AmountsEntry[] entries;
    }

    public class AmountsEntry
    {
        /// <summary>
        /// Occurs fixes two codes of three characters, which fill offsets 0 to 5, so label starts
        /// at 6 and the entry is 8 wide.
        /// </summary>
        [StructElement(Position = 0, Size = 3, Occurs = 2)]
        public short[] codes;
        [StructElement(Position = 6, Size = 2)]
        public string label;
    }

    public class RuleTests : TestFolder
    {
        private static VectorInfo_5_15 NewRecord()
        {
            return new VectorInfo_5_15 { effective_date = new DateTime(2026, 1, 15), version = 7, description = "TABLES" };
        }

        [Fact]
        public void Write_CreatesMissingFile_KeepsUnchanged_RewritesChanged()
        {
            var DAL = new Vector_5_15();
            string FILE = Path.Combine(FP, "1315.txt");
            Assert.False(File.Exists(FILE));
            Assert.True(DAL.WriteToVectorInfo_5_15(NewRecord(), FP));
            Assert.True(File.Exists(FILE));

            var OLD_TIME = new DateTime(2000, 1, 1);
            // An old write time marks the file, so the test can see that writing an equal record
            // next leaves the file untouched.
            File.SetLastWriteTime(FILE, OLD_TIME);
            Assert.True(DAL.WriteToVectorInfo_5_15(NewRecord(), FP));
            Assert.Equal(OLD_TIME, File.GetLastWriteTime(FILE));

            var CHANGED = NewRecord();
            CHANGED.version = 8;
            Assert.True(DAL.WriteToVectorInfo_5_15(CHANGED, FP));
            Assert.NotEqual(OLD_TIME, File.GetLastWriteTime(FILE));
            Assert.Equal(8, DAL.GetVector_5_15(out _, FP).version);
        }

        [Fact]
        public void LongerLineThanLayout_AndEmptyData_GiveNull()
        {
            var DAL = new Vector_5_15();
            string DATA = DAL.GetDataFromObject(NewRecord());
            Assert.NotNull(DAL.GetObject(DATA));
            // One character past the layout turns a valid line into null.
            Assert.Null(DAL.GetObject(DATA + "9"));
            Assert.Null(DAL.GetObject(""));
            Assert.Null(DAL.GetObject("   "));

            File.WriteAllText(Path.Combine(FP, "1315.txt"), DATA + "9");
            Assert.Null(DAL.GetVector_5_15(out string Err, FP));
            Assert.Contains("more then structure length", Err);
        }

        [Fact]
        public void ShortLine_GivesDefaultsPastItsEnd_AndTextInANumberGivesNull()
        {
            var DAL = new Vector_5_15();
            // The line holds 261201 as the yyMMdd date and "  0042" as the version field, which is
            // trimmed and parsed to 42. description lies past the end of the line, so it reads as
            // "".
            var SHORT = DAL.GetObject("261201  0042");
            Assert.Equal(new DateTime(2026, 12, 1), SHORT.effective_date);
            Assert.Equal(42, SHORT.version);
            Assert.Equal("", SHORT.description);
            // A letter in the version field makes the number conversion fail, and the whole record
            // comes back null.
            Assert.Null(DAL.GetObject("261201  00A2"));
        }

        [Fact]
        public void Write_ChangeInANestedArray_RewritesFile_AndAMissingFolderGivesFalse()
        {
            var DAL = new MesparMoadonCal();
            var M = new MesparMoadonCalInfo_3_6_4 { No_brands = 1, brand_clubs = new[] { new BrandClubs { brand_code = 2, no_entries = 2, club_numbers = new[] { "10001", "10002" } } } };
            Assert.True(DAL.WriteToMesparMoadonCal(M, FP));
            M.brand_clubs[0].club_numbers[1] = "10003";
            Assert.True(DAL.WriteToMesparMoadonCal(M, FP));
            Assert.Equal("10003", DAL.GetMesparMoadonCal(out _, FP).brand_clubs[0].club_numbers[1]);

            //a brand with no clubs, read from the file and written back after a change
            string FILE = Path.Combine(FP, "1103.txt");
            // The line reads as brand count 02, then brand 01 with 00 clubs and no club slots,
            // then brand 03 with 01 club, 11111. Only that club changes in the rewrite.
            File.WriteAllText(FILE, "020100030111111");
            var READ = DAL.GetMesparMoadonCal(out _, FP);
            READ.brand_clubs[1].club_numbers[0] = "22222";
            Assert.True(DAL.WriteToMesparMoadonCal(READ, FP));
            Assert.Equal("020100030122222", File.ReadAllText(FILE).Trim());

            // The path points into a folder that does not exist, so the write returns false.
            Assert.False(new Vector_5_15().WriteToVectorInfo_5_15(NewRecord(), Path.Combine(FP, "missing", "1315.txt")));
        }

        [Fact]
        public void NumberArraysAndNullStrings_AreWrittenAndReadBack()
        {
            var G = new GenericData();
            var A = new AmountsRecord
            {
                no_entries = 2,
                amounts = new[] { 5, 120 },
                entries = new[] { new AmountsEntry { codes = new short[] { 1, 2 } }, new AmountsEntry { codes = new short[] { 3, 4 }, label = "OK" } }
            };
            string DATA = G.GetFromoGenericObject(A, typeof(AmountsRecord));
            // 02 is the count and the amounts become 0005 and 0120. The null name becomes four
            // blanks. Each entry is then two three-digit codes and a two-character label, with
            // blanks where the label is null.
            Assert.Equal("02" + "00050120" + "    " + "001002  " + "003004OK", DATA);

            var READ = G.GET_OBJECT_DATA<AmountsRecord>(typeof(AmountsRecord), DATA.ToCharArray());
            Assert.Equal(new[] { 5, 120 }, READ.amounts);
            Assert.Equal(new short[] { 3, 4 }, READ.entries[1].codes);
            File.WriteAllText(Path.Combine(FP, "amounts.txt"), DATA);
            Assert.Equal(new[] { 5, 120 }, G.GET_VECTOR<AmountsRecord>(typeof(AmountsRecord), Path.Combine(FP, "amounts.txt")).amounts);
            Assert.Equal(new[] { 5, 120 }, G.GET_STRUCT_DATA<AmountsRecord>(typeof(AmountsRecord), Path.Combine(FP, "amounts.txt")).amounts);
        }

        [Fact]
        public void MissingFile_GivesNullAndNotFoundError()
        {
            Assert.Null(new Vector_5_15().GetVector_5_15(out string Err, FP));
            // The error names the full path of the file that the DAL looked for.
            Assert.Equal("*ERROR: File " + Path.Combine(FP, "1315.txt") + " not found...*", Err);
        }

        [Fact]
        public void TandemText_ComesBackInHebrew()
        {
            var DAL = new Vector_5_31();
            string DATA = DAL.GetDataFromObject(new VectorInfo_5_31 { merchant_name = "`abc 12", merchant_city = "zyx" });
            // Passing true asks for Tandem text, where '`' and 'a' to 'z' map onward from U+05D0.
            // So "`abc" gives the first four Hebrew letters and "zyx" the last three in reverse,
            // while digits and blanks stay as they are.
            var TANDEM = DAL.GetObject(DATA, true);
            Assert.Equal("אבגד 12", TANDEM.merchant_name);
            Assert.Equal("תשר", TANDEM.merchant_city);
            Assert.Equal("`abc 12", DAL.GetObject(DATA).merchant_name);
        }

        [Fact]
        public void FolderAsFP_UsesTheClassFileName_AndFileAsFP_IsUsedAsItIs()
        {
            // Given a folder, the DAL writes under its own file name, 1381.txt. Given a file path,
            // it reads and writes that exact file.
            Assert.True(new Vector_5_81().WriteToVectorInfo_5_81(new VectorInfo_5_81 { aid = "A0000000031010", aid_priority = 1 }, FP));
            Assert.True(File.Exists(Path.Combine(FP, "1381.txt")));

            string OWN_FILE = Path.Combine(FP, "my_vector.txt");
            Assert.True(new Vector_5_81().WriteToVectorInfo_5_81(new VectorInfo_5_81 { aid = "A0000000041010", aid_priority = 2 }, OWN_FILE));
            Assert.Equal(2, new Vector_5_81().GetVector_5_81(out _, OWN_FILE).aid_priority);
        }
    }
}
