using System;
using System.IO;
using Xunit;

namespace FileReadWriterDAL.Tests
{
    /// <summary>
    /// A new empty folder for each test, given to the DAL classes as FP
    /// </summary>
    public abstract class TestFolder : IDisposable
    {
        /// <summary>
        /// A GUID folder under temp keeps tests that run in parallel from sharing files.
        /// </summary>
        protected readonly string FP = Path.Combine(Path.GetTempPath(), "FileReadWriterDAL.Tests", Guid.NewGuid().ToString("N"));

        protected TestFolder()
        {
            Directory.CreateDirectory(FP);
        }

        public void Dispose()
        {
            // The delete is recursive, so every file a test wrote goes with the folder.
            Directory.Delete(FP, true);
        }

        //Writes the record to FP, reads it back from the file, formats it to a string and parses that again
        protected static void RoundTrip<T>(T RECORD, Func<T, bool> WRITE, Func<T> READ, Func<T, string> FORMAT, Func<string, T> PARSE)
        {
            Assert.True(WRITE(RECORD));
            T FROM_FILE = READ();
            Assert.Equivalent(RECORD, FROM_FILE, true);
            string DATA = FORMAT(FROM_FILE);
            // Blank text is rejected so that a parse returning defaults cannot pass the last
            // compare by chance.
            Assert.False(string.IsNullOrWhiteSpace(DATA));
            Assert.Equivalent(RECORD, PARSE(DATA), true);
        }
    }
}
