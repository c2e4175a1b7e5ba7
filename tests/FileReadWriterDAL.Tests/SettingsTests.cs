/*
 * Tests the settings and header readers. Start round-trips the START.xml file and checks its
 * retailer number. JENR and Data fall back to a default record when their file is missing or
 * broken. Header and HeaderClubs turn fixed-width headers into text and back, and
 * GenericConverterData converts a record to one line and back.
 */
using System;
using System.IO;
using System.Text;
using Model;
using ModelInsideData;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    public class SettingsTests : TestFolder
    {
        /// <summary>
        /// The retailer number has blanks around it, and the element names and the ISDEMO,
        /// Communication and Mode values differ in case from the record's members. The reader must
        /// therefore trim the number and match names and values in any case.
        /// </summary>
        private const string START_XML =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<StartInfo>\n  <retailernumber> 1234567 </retailernumber>\n  <TerminalNumber>T01</TerminalNumber>\n" +
            "  <ISDEMO>TRUE</ISDEMO>\n  <Communication>HTTPS</Communication>\n  <Mode>block</Mode>\n</StartInfo>\n";

        [Fact]
        public void Start_ReadsStartXml_WritesItBack_AndParsesAnyCase()
        {
            string FILE = Path.Combine(FP, "START.xml");
            File.WriteAllText(FILE, START_XML);
            var DAL = new Start();
            var S = DAL.GetStartInfo(out string Err, FILE);
            Assert.Equal("", Err);
            Assert.Equivalent(new StartInfo { RetailerNumber = 1234567, TerminalNumber = "T01", IsDemo = true, Communication = CommunicationType.Https, Mode = TerminalMode.Block }, S, true);

            S.TerminalNumber = "T02";
            S.Communication = CommunicationType.Tcpip;
            Assert.True(DAL.WriteToStartInfo(S, FILE));
            // The written file must equal ToXML of the record when read in code page 1255.
            Assert.Equal(DAL.ToXML(S), File.ReadAllText(FILE, Encoding.GetEncoding(1255)));
            Assert.Equivalent(S, new Start().GetStartInfo(out _, FILE), true);
            // Enum text in upper case and an element name in lower case still load to the same
            // record.
            Assert.Equivalent(S, DAL.GetObject(DAL.GetDataFromObject(S).Replace(">Tcpip<", ">TCPIP<").Replace("TerminalNumber>", "terminalnumber>")), true);

            //a new Start creates the file it is given, compares with that file, and says when the folder is missing
            string NEW_FILE = Path.Combine(FP, "new", "START.xml");
            // The folder new does not exist yet, so this write returns false, and the next write
            // succeeds once the folder is made.
            Assert.False(new Start().WriteToStartInfo(S, NEW_FILE));
            Directory.CreateDirectory(Path.Combine(FP, "new"));
            Assert.True(new Start().WriteToStartInfo(S, NEW_FILE));
            Assert.Equivalent(S, new Start().GetStartInfo(out _, NEW_FILE), true);
            File.SetLastWriteTime(NEW_FILE, new DateTime(2000, 1, 1));
            Assert.True(new Start().WriteToStartInfo(S, NEW_FILE));
            Assert.Equal(new DateTime(2000, 1, 1), File.GetLastWriteTime(NEW_FILE));
        }

        [Fact]
        public void Start_RetailerNumberNotPositive_GivesNullAndReason()
        {
            var DAL = new Start();
            // 0 parses as a number but is not positive, so loading returns null and the error
            // carries both the INVALID mark and the reason.
            Assert.Null(DAL.LoadFromXMLString(START_XML.Replace(" 1234567 ", "0"), out string Err));
            Assert.Contains("INVALID", Err);
            Assert.Contains("not positive", Err);

            File.WriteAllText(Path.Combine(FP, "START.xml"), START_XML.Replace(" 1234567 ", "-44"));
            Assert.Null(DAL.GetStartInfo(out Err, Path.Combine(FP, "START.xml")));
            Assert.Contains("-44", Err);
            // 12AB is not a whole number, and the error starts with the general load-failure
            // prefix.
            Assert.Null(DAL.LoadFromXMLString(START_XML.Replace(" 1234567 ", "12AB"), out Err));
            Assert.StartsWith("Get 'Start' data failed with ERROR", Err);
        }

        [Fact]
        public void JENR_MissingFileIsCreatedFromDefaults_ChangedRecordIsWritten()
        {
            var DAL = new JENR();
            // A missing Jenr.txt gives a default JENRInfo, and the read leaves the file created
            // under FP.
            Assert.Equivalent(new JENRInfo(), DAL.GetJENRInfo(out string Err, FP), true);
            Assert.True(File.Exists(Path.Combine(FP, "Jenr.txt")));

            var J = new JENRInfo { jenr_number = 4711, shift_number = 3, operator_id = "OP7" };
            Assert.True(DAL.WriteChangesToJENRInfo(J, out Err, FP));
            Assert.Equivalent(J, new JENR().GetJENRInfo(out _, FP), true);
            Assert.Equivalent(J, DAL.GetObject(DAL.GetDataFromObject(J)), true);

            // A line longer than the layout reads as the default record rather than null.
            File.WriteAllText(Path.Combine(FP, "Jenr.txt"), "broken line that is longer than the layout");
            Assert.Equivalent(new JENRInfo(), new JENR().GetJENRInfo(out _, FP), true);
        }

        [Fact]
        public void Data_MissingFileIsCreatedFromDefaults_ChangedRecordIsWritten()
        {
            var DAL = new Data();
            Assert.Equivalent(new DataInfo(), DAL.GetDataInfo(out string Err, FP), true);
            Assert.True(File.Exists(Path.Combine(FP, "Data.txt")));

            var D = new DataInfo { last_transaction = 123456, batch_number = 17, transactions_in_batch = 42 };
            Assert.True(DAL.WriteChangesToDataInfo(D, out Err, FP));
            Assert.Equivalent(D, new Data().GetDataInfo(out _, FP), true);
            Assert.Equivalent(D, DAL.GetObject(DAL.GetDataFromObject(D)), true);

            File.WriteAllText(Path.Combine(FP, "Data.txt"), "broken line that is longer than the layout");
            Assert.Equivalent(new DataInfo(), new Data().GetDataInfo(out _, FP), true);
        }

        [Fact]
        public void Header_ReadFromFileAndString_AndWritten()
        {
            var H = new HeaderInfo { messageID = 1315, compressed = 0, reason = 12, MoreData = 1, MsgSeq = 77 };
            var SB = new StringBuilder();
            new Header().GetWriteHeaderData(H, ref SB);
            // messageID 1315, compressed 0, reason 12 in two digits, MoreData 1 and MsgSeq 77 as
            // 0077 join to 131501210077.
            Assert.Equal("131501210077", SB.ToString());

            string FILE = Path.Combine(FP, "header.txt");
            // The header sits between blank lines in the file and is still found.
            File.WriteAllText(FILE, "\n" + SB + "\n");
            Assert.Equivalent(H, new Header().GetHeader(FILE, out string Err), true);
            Assert.Equivalent(H, new Header().GetHeaderFromData(SB.ToString()), true);
            Assert.Equivalent(H, new Header().GetHeader1(FILE), true);
            // Empty data gives null rather than a zeroed header.
            Assert.Null(new Header().GetHeaderFromData(""));
        }

        [Fact]
        public void HeaderClubs_ReadFromFileAndString_AndWritten()
        {
            var H = new HeaderClubsInfo { messageID = 1101, club_type = 3, MsgSeq = 9 };
            var SB = new StringBuilder();
            new HeaderClubs().GetWriteHeaderClubData(H, ref SB);
            // messageID 1101, club_type 3 as 03 and MsgSeq 9 as 0009 join to 1101030009.
            Assert.Equal("1101030009", SB.ToString());

            string FILE = Path.Combine(FP, "header.txt");
            File.WriteAllText(FILE, SB.ToString());
            Assert.Equivalent(H, new HeaderClubs().GetHeaderClub(FILE, out _), true);
            Assert.Equivalent(H, new HeaderClubs().GetHeaderClubFromData(SB.ToString()), true);
        }

        [Fact]
        public void GenericConverterData_RecordToStringAndBack()
        {
            var CONVERTER = new GenericConverterData<VectorInfo_5_97>();
            var V = new VectorInfo_5_97 { last_update = new DateTime(2026, 11, 30), parameters_version = 120 };
            string DATA = CONVERTER.GetDataFromGenericObject(V);
            // last_update comes first as eight yyyyMMdd characters, followed by parameters_version
            // 120 zero-padded to six digits.
            Assert.Equal("20261130000120", DATA);
            Assert.Equivalent(V, CONVERTER.GetGenericObject(DATA), true);
            // One extra character past the layout makes the conversion give null.
            Assert.Null(CONVERTER.GetGenericObject(DATA + "1"));
            // StringBuilder is not a record layout, so converting it gives null.
            Assert.Null(new GenericConverterData<StringBuilder>().GetDataFromGenericObject(new StringBuilder("not a record")));
        }
    }
}
