/*
 * Runs a read, print and write round trip through the DAL. It reads START.xml and three record
 * files from one folder and prints each, then increments BlackListGen of the DynamicMishudarMasof
 * record, writes it back and reads it again so the output shows what was stored. Each Get call
 * reports a failure through Err, but only a failed START read or a failed first
 * DynamicMishudarMasof read ends the run with exit code 1.
 */
using System;
using System.Configuration;
using System.IO;
using FileReadWriterDAL;
using Model;

namespace FileReadWriterDAL.Example
{
    /// <summary>
    /// Uses the DAL the way the terminal program does: START.xml, a few record files, one change written back.
    /// Folder: the first argument, else WorkingDirectory of App.config, else the sample folder beside the program.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no argument and an empty WorkingDirectory setting, FP becomes the sample folder
            // under AppContext.BaseDirectory; with no argument and a set WorkingDirectory, FP
            // stays null and each DAL call below receives null as its folder.
            string FP = args.Length > 0 ? args[0]
                : string.IsNullOrEmpty(ConfigurationManager.AppSettings["WorkingDirectory"]) ? Path.Combine(AppContext.BaseDirectory, "sample") : null;
            string Err;

            // START.xml is named explicitly here, while the record readers below are given only
            // the folder FP.
            ModelInsideData.StartInfo START = new Start().GetStartInfo(out Err, FP == null ? null : Path.Combine(FP, "START.xml"));
            if (START == null)
            {
                Console.WriteLine("START: " + Err);
                return 1;
            }
            Console.WriteLine("START.xml            retailer number " + START.RetailerNumber);

            Vector_5_15 V15_DAL = new Vector_5_15();
            VectorInfo_5_15 V15 = V15_DAL.GetVector_5_15(out Err, FP);
            Console.WriteLine("Vector_5_15          " + (V15 != null ? V15_DAL.GetDataFromObject(V15) : Err));

            MuadonIsracart ISRACART_DAL = new MuadonIsracart();
            MuadonIsracartInfo_3_6_1 ISRACART = ISRACART_DAL.GetMuadonIsracart(out Err, FP);
            Console.WriteLine("MuadonIsracart       " + (ISRACART != null ? ISRACART_DAL.GetDataFromObject(ISRACART) : Err));

            DynamicMishudarMasof MASOF_DAL = new DynamicMishudarMasof();
            DynamicMishudarMasofInfo MASOF = MASOF_DAL.GetDynamicMishudarMasof(out Err, FP);
            if (MASOF == null)
            {
                Console.WriteLine("DynamicMishudarMasof " + Err);
                return 1;
            }
            Console.WriteLine("DynamicMishudarMasof " + MASOF_DAL.GetDataFromObject(MASOF));

            MASOF.BlackListGen++;
            Console.WriteLine("BlackListGen -> " + MASOF.BlackListGen + ", written: " + MASOF_DAL.WriteChangesToMishudarMasof(MASOF, FP));
            // Reading again after the write shows the value now stored rather than the one held in
            // memory.
            MASOF = MASOF_DAL.GetDynamicMishudarMasof(out Err, FP);
            Console.WriteLine("DynamicMishudarMasof " + (MASOF != null ? MASOF_DAL.GetDataFromObject(MASOF) : Err));
            return 0;
        }
    }
}
