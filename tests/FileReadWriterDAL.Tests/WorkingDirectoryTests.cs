/*
 * Exercises the DAL calls that take no folder argument and checks where their files land in the
 * configured working directory.
 */
using System;
using System.Configuration;
using System.IO;
using Model;
using ModelData;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    /// <summary>
    /// Calls without FP: the DAL classes take their files from WorkingDirectory of testhost.dll.config
    /// </summary>
    public class WorkingDirectoryTests : IDisposable
    {
        /// <summary>
        /// GetFullPath resolves a relative setting against the current directory. The folder is
        /// created for each test and deleted with its contents after it.
        /// </summary>
        private readonly string WD = Path.GetFullPath(ConfigurationManager.AppSettings["WorkingDirectory"]);

        public WorkingDirectoryTests()
        {
            Directory.CreateDirectory(WD);
        }

        public void Dispose()
        {
            Directory.Delete(WD, true);
        }

        [Fact]
        public void Vector1_OldReaderAndWriter_UseTheWorkingDirectory()
        {
            var DAL = new Vector1();
            var V = new VectorInfo1 { no_entries = 1, entries = new[] { new Vector1Entry { bin_from = "458000", bin_to = "458999", card_brand = 2 } } };
            Assert.True(DAL.WriteToVector1(V, 1));
            Assert.Equal(1, DAL.GET_VECTOR(1).no_entries);

            File.Delete(Path.Combine(WD, "1301.txt"));
            Assert.True(DAL.WriteToVector2(V, 1));
            // WriteToVector2 writes one line with no line break, and the single entry shows as
            // count 01 followed by bin_from, bin_to and card_brand as 02.
            Assert.Equal("000000000000" + "01" + "45800045899902", File.ReadAllText(Path.Combine(WD, "1301.txt")));
        }

        [Fact]
        public void TkefimFuture_TheConstructorsMessageNumberPicksTheFile()
        {
            var T = new TkefimFutureInfo_6_3 { valid_from = new DateTime(2027, 1, 1), table_version = 14 };
            // The number 4 given to the constructor decides that the file is 1060.txt, and the
            // reader built with 4 finds it.
            Assert.True(new TkefimFuture_6_3(4).WriteTkefimFuture(T));
            Assert.True(File.Exists(Path.Combine(WD, "1060.txt")));
            Assert.Equivalent(T, new TkefimFuture_6_3(4).GetTkefimFuture(out _), true);
        }
    }
}
