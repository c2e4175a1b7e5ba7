/*
 * Declares the DAL contracts for the non-vector record files, one interface per record class in
 * Model or ModelInsideData. Most follow one pattern: a Get method reads the record from the folder
 * FP and reports a problem through Err, a Write method stores a whole record and returns whether
 * it succeeded, GetObject parses one data string into a record and GetDataFromObject turns a
 * record back into a string. Extra members whose names end in 1 or are in capitals take no folder,
 * except GetHeader1 and GetHeaderClub1, which take a file path. The example program treats a null
 * Get result as failure and prints Err.
 */
using System;
using System.Text;
using Model;
using ModelInsideData;

namespace IDAL
{
    /// <summary>
    /// Reads and writes MesparMoadonCal records
    /// </summary>
    public interface IMesparMoadonCal
    {
        /// <summary>
        /// Unlike GetMesparMoadonCal below, this variant has neither a folder nor an Err output.
        /// </summary>
        Model.MesparMoadonCalInfo_3_6_4 GetMesparMoadonCal1();
        Model.MesparMoadonCalInfo_3_6_4 GetMesparMoadonCal(out string Err, string FP = null);
        Boolean WriteToMesparMoadonCal(Model.MesparMoadonCalInfo_3_6_4 m_cal, string FP = null);
        /// <summary>
        /// IS_TANDEM is optional and false when omitted; the same optional flag appears on most
        /// GetObject methods here, but not on those of IStart or IData.
        /// </summary>
        Model.MesparMoadonCalInfo_3_6_4 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.MesparMoadonCalInfo_3_6_4 d);
    }

    /// <summary>
    /// Reads and writes MoadonLeumiCard records
    /// </summary>
    public interface IMoadonLeumiCard
    {
        Model.MoadonLeumiCardInfo_3_6_3 GetMoadonLeumiCard(out string Err, string FP = null);
        Boolean WriteMoadonLeumiCard(Model.MoadonLeumiCardInfo_3_6_3 m_leumi, string FP = null);
        Model.MoadonLeumiCardInfo_3_6_3 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.MoadonLeumiCardInfo_3_6_3 d);
        Model.MoadonLeumiCardInfo_3_6_3 GetMoadonLeumiCard1();
        Boolean WriteMoadonLeumiCard1(Model.MoadonLeumiCardInfo_3_6_3 m_leumi);
        /// <summary>
        /// GET_M_LEUMI_CARD takes no arguments at all, like the other capitalised getters in this
        /// file.
        /// </summary>
        Model.MoadonLeumiCardInfo_3_6_3 GET_M_LEUMI_CARD();
    }

    /// <summary>
    /// Reads and writes Start records
    /// </summary>
    public interface IStart
    {
        /// <summary>
        /// The example passes this method the full path of START.xml rather than a folder, and
        /// passes null when it has no folder.
        /// </summary>
        ModelInsideData.StartInfo GetStartInfo(out string Err, string FP = null);
        bool WriteToStartInfo(ModelInsideData.StartInfo StI, string FP = null);
        ModelInsideData.StartInfo GetObject(string DATA);
        string GetDataFromObject(ModelInsideData.StartInfo d);
        /// <summary>
        /// ToXML and LoadFromXMLString work on text in memory: one renders a StartInfo as XML, the
        /// other builds a StartInfo from such text and reports a problem through Err.
        /// </summary>
        string ToXML(ModelInsideData.StartInfo Sti);
        ModelInsideData.StartInfo LoadFromXMLString(string xmlText, out string Err);
    }

    /// <summary>
    /// Reads and writes TecrotCartPL records
    /// </summary>
    public interface ITecrotCartPL
    {
        Model.TecrotCartPLInfo_4_1 GetTecrotCartPL(out string Err, string FP = null);
        bool WriteToTecrotCartPL(Model.TecrotCartPLInfo_4_1 t_cart, string FP = null);
        Model.TecrotCartPLInfo_4_1 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.TecrotCartPLInfo_4_1 d);
        Model.TecrotCartPLInfo_4_1 GetTecrotCartPL1();
        bool WriteToTecrotCartPL1(Model.TecrotCartPLInfo_4_1 t_cart);
        Model.TecrotCartPLInfo_4_1 GET_TECROT_CART();
    }

    /// <summary>
    /// Reads and writes DynamicMishudarMasof records
    /// </summary>
    public interface IDynamicMishudarMasof
    {
        DynamicMishudarMasofInfo GetDynamicMishudarMasof(out string Err, string FP = null);
        /// <summary>
        /// The example changes one field of a record read by GetDynamicMishudarMasof, passes the
        /// whole record here with the same folder, and then reads it back to confirm.
        /// </summary>
        bool WriteChangesToMishudarMasof(DynamicMishudarMasofInfo D_MASOF, string FP = null);
        DynamicMishudarMasofInfo GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(DynamicMishudarMasofInfo d);
        DynamicMishudarMasofInfo GetDynamicMishudarMasof1();
        bool WriteChangesToMishudarMasof1(DynamicMishudarMasofInfo D_MASOF);
    }

    /// <summary>
    /// Reads and writes a record of any Model class
    /// </summary>
    public interface IGenericData<T>
    {
        /// <summary>
        /// Works only on data strings and records of T, with no file or folder, so the one contract
        /// can serve any record class.
        /// </summary>
        T GetGenericObject(string DATA);
        string GetDataFromGenericObject(T val);
    }

    /// <summary>
    /// Reads and writes MuadonIsracart_3_6_1 records
    /// </summary>
    public interface IMuadonIsracart_3_6_1
    {
        MuadonIsracartInfo_3_6_1 GetMuadonIsracart(out string Err, string FP = null);
        bool WriteMuadonIsracart(MuadonIsracartInfo_3_6_1 m_isracart, string FP = null);
        MuadonIsracartInfo_3_6_1 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(MuadonIsracartInfo_3_6_1 d);
        /// <summary>
        /// Among the folder-less Get variants, only this one and GetTecrotShitaOne1 also return an
        /// error text.
        /// </summary>
        MuadonIsracartInfo_3_6_1 GetMuadonIsracart1(out string Err);
        bool WriteMuadonIsracart1(MuadonIsracartInfo_3_6_1 m_isracart);
        MuadonIsracartInfo_3_6_1 GET_M_ISRACART();
    }

    /// <summary>
    /// Reads and writes ParammClalim records
    /// </summary>
    public interface IParammClalim
    {
        ParammClalimInfo GetParammClalim(out string Err, string FP = null);
        bool WriteParammClalim(Model.ParammClalimInfo param, string FP = null);
        ParammClalimInfo GetParammClalim1();
        ParammClalimInfo GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(ParammClalimInfo d);
        bool WriteParammClalim1(Model.ParammClalimInfo param);
    }

    /// <summary>
    /// Reads and writes TecrotShitaOne records
    /// </summary>
    public interface ITecrotShitaOne
    {
        Model.TecrotShitaOneInfo_4_3 GetTecrotShitaOne(out string Err, string FP = null);
        bool WriteToTecrotShitaOne(Model.TecrotShitaOneInfo_4_3 T_ONE, string FP = null);
        Model.TecrotShitaOneInfo_4_3 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(Model.TecrotShitaOneInfo_4_3 D);
        Model.TecrotShitaOneInfo_4_3 GetTecrotShitaOne1(out string Err);
        bool WriteToTecrotShitaOne1(Model.TecrotShitaOneInfo_4_3 T_ONE);
        Model.TecrotShitaOneInfo_4_3 GET_TECROT_SHITA_ONE();
    }

    /// <summary>
    /// Reads and writes TekrotCartTayar records
    /// </summary>
    public interface ITekrotCartTayar
    {
        TekrotCartTayarInfo_4_4 GetTekrotCartTayar(out string Err, string FP = null);
        bool WriteToTekrotCartTayar(TekrotCartTayarInfo_4_4 T_TAYAR, string FP = null);
        TekrotCartTayarInfo_4_4 GetObject(string DATA, Boolean IS_TANDEM = false);
        string GetDataFromObject(TekrotCartTayarInfo_4_4 d);
        TekrotCartTayarInfo_4_4 GetTekrotCartTayar1();
        bool WriteToTekrotCartTayar1(TekrotCartTayarInfo_4_4 T_TAYAR);
        TekrotCartTayarInfo_4_4 GET_CART_TAYAR();
    }

    /// <summary>
    /// Reads and writes TkefimCal_6_2 records
    /// </summary>
    public interface ITkefimCal_6_2
    {
        TkefimCalInfo_6_2 GetTkefimCal(out string Err, string FP = null);
        Boolean WriteTkefimCal(TkefimCalInfo_6_2 TCI, string FP = null);
        TkefimCalInfo_6_2 GetObject(string DATA, Boolean IS_TANDEM = false);
        string GetDataFromObject(TkefimCalInfo_6_2 d);
    }

    /// <summary>
    /// Reads and writes Header records
    /// </summary>
    public interface IHeader
    {
        /// <summary>
        /// Header readers take a required file path first and Err second, the reverse order of the
        /// record Get methods.
        /// </summary>
        Model.HeaderInfo GetHeader(string FILE_PATH, out string Err);
        Model.HeaderInfo GetHeaderFromData(string DATA);
        /// <summary>
        /// Despite the 1 suffix, this variant still needs a file path; it drops only the Err
        /// output.
        /// </summary>
        Model.HeaderInfo GetHeader1(string FILE_PATH);
        /// <summary>
        /// S_B is passed by ref, so the implementation can change the caller's builder or replace
        /// it entirely; the method returns nothing, so S_B is its only output.
        /// </summary>
        void GetWriteHeaderData(Model.HeaderInfo H_INFO, ref StringBuilder S_B);
    }

    /// <summary>
    /// Reads and writes HeaderClubs records
    /// </summary>
    public interface IHeaderClubs
    {
        Model.HeaderClubsInfo GetHeaderClub(string FILE_PATH, out string Err);
        Model.HeaderClubsInfo GetHeaderClubFromData(string DATA);
        Model.HeaderClubsInfo GetHeaderClub1(string FILE_PATH);
        /// <summary>
        /// Same shape as IHeader.GetWriteHeaderData, for club headers.
        /// </summary>
        void GetWriteHeaderClubData(Model.HeaderClubsInfo H_INFO, ref StringBuilder S_B);
    }

    /// <summary>
    /// Reads and writes JENR records
    /// </summary>
    public interface IJENR
    {
        ModelInsideData.JENRInfo GetJENRInfo(out string Err, string FP = null);
        /// <summary>
        /// Unlike most Write methods here, this one and the IData writer also return an error text
        /// through Err.
        /// </summary>
        bool WriteChangesToJENRInfo(ModelInsideData.JENRInfo JNI, out string Err, string FP = null);
        ModelInsideData.JENRInfo GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(ModelInsideData.JENRInfo d);
    }

    /// <summary>
    /// Reads and writes Download_1802 records
    /// </summary>
    public interface IDownload_1802
    {
        DownloadInfo_1802 GetDownload_1802(out string Err, string FP = null);
        bool WriteToDownload_1802(DownloadInfo_1802 D1802, string FP = null);
        DownloadInfo_1802 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(DownloadInfo_1802 d);
    }

    /// <summary>
    /// Reads and writes Data records
    /// </summary>
    public interface IData
    {
        DataInfo GetDataInfo(out string Err, string FP = null);
        bool WriteChangesToDataInfo(DataInfo d, out string Err, string FP = null);
        /// <summary>
        /// GetObject takes no IS_TANDEM flag here, as in IStart.
        /// </summary>
        DataInfo GetObject(string DATA);
        string GetDataFromObject(DataInfo d);
    }

    /// <summary>
    /// Reads and writes ParammSolekCartTayar records
    /// </summary>
    public interface IParammSolekCartTayar
    {
        ParammSolekCartTayarInfo GetParammSolekCartTayar(out String Err, string FP = null);
        bool WriteParammSolekCartTayar(ParammSolekCartTayarInfo tayar, string FP = null);
        ParammSolekCartTayarInfo GetParammSolekCartTayar1();
        ParammSolekCartTayarInfo GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(ParammSolekCartTayarInfo d);
        bool WriteParammSolekCartTayar1(ParammSolekCartTayarInfo tayar);
    }

    /// <summary>
    /// Reads and writes TecrotShitaZero records
    /// </summary>
    public interface ITecrotShitaZero
    {
        /// <summary>
        /// A plain four-member contract with no folder-less variants, like IDownload_1802 and
        /// ITkefimCal_6_2.
        /// </summary>
        TecrotShitaZeroInfo_4_2 GetTecrotShitaZero(out string Err, string FP = null);
        bool WriteToTecrotShitaZero(TecrotShitaZeroInfo_4_2 t_zero, string FP = null);
        TecrotShitaZeroInfo_4_2 GetObject(string DATA, bool IS_TANDEM = false);
        string GetDataFromObject(TecrotShitaZeroInfo_4_2 d);
    }

    /// <summary>
    /// Reads and writes TkefimFuture_6_3 records
    /// </summary>
    public interface ITkefimFuture_6_3
    {
        /// <summary>
        /// N_MESER is an extra optional integer, 0 when omitted, taken by both the read and the
        /// write.
        /// </summary>
        TkefimFutureInfo_6_3 GetTkefimFuture(out string Err, String FP = null, Int32 N_MESER = 0);
        bool WriteTkefimFuture(TkefimFutureInfo_6_3 TFI, String FP = null, Int32 N_MESER = 0);
        TkefimFutureInfo_6_3 GetObject(string DATA, Boolean IS_TANDEM = false);
        string GetDataFromObject(TkefimFutureInfo_6_3 d);
    }

    /// <summary>
    /// Reads and writes TkefimIsra_6_1 records
    /// </summary>
    public interface ITkefimIsra_6_1
    {
        /// <summary>
        /// Same pattern as ITkefimCal_6_2, with no extra arguments.
        /// </summary>
        TkefimIsraInfo_6_1 GetTkefimIsra(out string Err, string FP = null);
        bool WriteTkefimIsra(TkefimIsraInfo_6_1 TII, String FP = null);
        TkefimIsraInfo_6_1 GetObject(string DATA, Boolean IS_TANDEM = false);
        string GetDataFromObject(TkefimIsraInfo_6_1 d);
    }
}
