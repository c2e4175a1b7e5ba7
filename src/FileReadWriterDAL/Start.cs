/*
 * Reads and writes the start settings record as an XML file, finding the file from app settings,
 * an optional caller path and the working directory. GetStartInfo and WriteToStartInfo both set
 * the shared FILE_PATH field before touching disk, so a path passed to one call stays in effect
 * for later calls. Reading goes from file text to GetObject to LoadFromXMLString, which fixes
 * value and element-name casing before XmlSerializer runs and then validates the retailer number.
 * Writing serializes with ToXML, and only when no record could be read or the stored one compares
 * greater than the new one.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Configuration;
using Model;
using IDAL;

namespace FileReadWriterDAL
{
    /// <summary>
    /// Data Access Layer implementation for StartInfo class.
    /// </summary>
    public class Start :IStart
    {
        /// <summary>
        /// Target file. It starts as the START app setting or START.xml, is overwritten by each
        /// read or write call, and so carries the last resolved path between calls.
        /// </summary>
        string FILE_PATH;
        /// <summary>
        /// Working directory from app settings, used to expand a relative FILE_PATH; null when the
        /// setting cannot be read.
        /// </summary>
        string WD;

        public Start()
        {
            try
            {
                // A missing or empty START setting falls back to START.xml, and so does an
                // exception from the configuration system.
                FILE_PATH = string.IsNullOrEmpty(ConfigurationManager.AppSettings["START"]) ? "START.xml" : ConfigurationManager.AppSettings["START"];
            }
            catch { FILE_PATH = "START.xml"; }

            if (string.IsNullOrEmpty(FILE_PATH))
            {
                string wd;
                try
                {
                    wd = ConfigurationManager.AppSettings["WorkingDirectory"];
                }
                catch { wd = ""; }

                if (wd != "" && wd.Substring(wd.Length - 1, 1) != "\\")
                    wd += "\\";
                FILE_PATH = wd + "START.XML";
            }

            try
            {
                WD = ConfigurationManager.AppSettings["WorkingDirectory"];
            }
            catch { WD = null; }
        }

        /// <summary>
        /// Loads the record from FP when given, else from FILE_PATH expanded against WD. It returns
        /// null with Err set when reading or parsing fails, and null with an empty Err when there
        /// is no path or no registered type.
        /// </summary>
        public ModelInsideData.StartInfo GetStartInfo(out string Err, string FP = null)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
                GetFilePath(FP, out Err);
            else
            {
                // Keeps the expanded path in FILE_PATH, so later calls start from it.
                FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
            }

            System.Type type = null;
            // Only used as a gate: when the factory yields no StartInfo type, the method returns
            // null without reading.
            DALFactory.DataAccess.GetAssemblyTypeStartInfo(ref type);
            ModelInsideData.StartInfo _Start = null;
            if (string.IsNullOrEmpty(FILE_PATH) || type == null)
            {
                return null;
            }

            try
            {
                // The file is decoded with the same serializer encoding that WriteToStartInfo uses
                // to write it.
                using (StreamReader sReader = new StreamReader(FILE_PATH, Encoding.GetEncoding(StructSerializer.Serializer.encoding)))
                {
                    string xmlData = sReader.ReadToEnd();
                    _Start = GetObject(xmlData, out Err);
                }
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                Err = ex.Message;
            }
            return _Start;
        }

        /// <summary>
        /// Picks the file from a caller path. An existing directory gets START.XML appended
        /// (C:\data becomes C:\data\START.XML). An existing file, or a path whose attributes cannot
        /// be read, is used unchanged.
        /// </summary>
        private void GetFilePath(string FP, out string Err)
        {
            Err = "";
            if (!string.IsNullOrEmpty(FP))
            {
                FileAttributes? attr = null;
                try
                {
                    attr = File.GetAttributes(FP);
                }
                catch { attr = null; }
                // attr is null when the path does not exist or cannot be queried; FP is then taken
                // as the file path exactly as given.
                if (attr == null || ((attr & FileAttributes.Directory) != FileAttributes.Directory && !string.IsNullOrEmpty(Path.GetFileName(FP))))
                {
                    FILE_PATH = FP;
                }
                else
                {
                    FILE_PATH = Path.Combine(FP, "START.XML");
                }
            }
        }

        /// <summary>
        /// Writes StI only when no record could be loaded or the loaded one compares greater than
        /// StI; otherwise it returns true without touching the file. It returns false for null
        /// input, an empty resolved path, a failed type lookup, empty XML or any exception.
        /// </summary>
        public bool WriteToStartInfo(ModelInsideData.StartInfo StI, string FP = null)
        {
            string Err = "";
            if (StI == null)
                return false;

            try
            {
                // Reading the existing record first decides whether the write goes ahead at all.
                ModelInsideData.StartInfo Old_StI = GetStartInfo(out Err, FP);
                if ((Old_StI == null && string.IsNullOrWhiteSpace(Err)) || Old_StI == null || Old_StI.CompareTo(StI) > 0)
                {
                    if (!string.IsNullOrEmpty(FP))
                        GetFilePath(FP, out Err);
                    else
                    {
                        FILE_PATH = PRUtility.Helper.GetfullPath(FILE_PATH, WD);
                    }
                    if (string.IsNullOrEmpty(FILE_PATH))
                        return false;

                    System.Type type = null;
                    System.Reflection.Assembly ass = DALFactory.DataAccess.GetAssemblyTypeStartInfo(ref type);
                    string data = "";
                    if (type != null && ass != null)
                    {
                        data = ToXML(StI);
                        if (data != null && data.Length > 0)
                        {
                            return PRUtility.Helper.WriteDataToFiles(FILE_PATH, data, StructSerializer.Serializer.encoding);
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return false;
            }
            // Reached when the stored record compares equal to or less than StI, which counts as
            // success with no write.
            return true;
        }

        /// <summary>
        /// Overload that discards the error text.
        /// </summary>
        public ModelInsideData.StartInfo GetObject(string DATA)
        {
            string Err = "";
            return GetObject(DATA, out Err);
        }

        /// <summary>
        /// Returns null for blank text or when no StartInfo type is registered; an exception from
        /// parsing is logged and also yields null.
        /// </summary>
        private ModelInsideData.StartInfo GetObject(string DATA, out string Err)
        {
            Err = "";
            if (string.IsNullOrWhiteSpace(DATA))
                return null;

            ModelInsideData.StartInfo _StartInfo = null;
            System.Type type = null;
            DALFactory.DataAccess.GetAssemblyTypeStartInfo(ref type);
            if (type == null)
                return null;

            try
            {
                _StartInfo = LoadFromXMLString(DATA, out Err);
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
            }
            return _StartInfo;
        }

        public string GetDataFromObject(ModelInsideData.StartInfo d)
        {
            try
            {
                System.Type type = null;
                DALFactory.DataAccess.GetAssemblyTypeStartInfo(ref type);
                if (type != null)
                {
                    return ToXML(d);
                }
                else return null;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Serializes using the runtime type of Sti, so a subclass instance is written with its own
        /// members. A null Sti throws inside the try, is logged, and returns null.
        /// </summary>
        public string ToXML(ModelInsideData.StartInfo Sti)
        {
            try
            {

                StringWriter stringWriter = new StringWriter();
                XmlSerializer xmlSerializer = new XmlSerializer(Sti.GetType());
                xmlSerializer.Serialize(stringWriter, Sti);
                return stringWriter.ToString();
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                return null;
            }
        }

        public ModelInsideData.StartInfo LoadFromXMLString(string xmlText, out string Err)
        {
            Err = "";
            try
            {
                // XmlSerializer accepts only lowercase true and false for booleans, so values
                // written as True or FALSE are lowered first.
                xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText, ">True<", ">true<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText, ">False<", ">false<", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // These rewrite element text to the exact casing the deserializer expects. The
                // Block rule matches any element text that starts with block, so >BLOCKED becomes
                // >BlockED.
                xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText, ">tcpip</", ">Tcpip</", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText, ">https</", ">Https</", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText, ">block", ">Block", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                // Each public field name is matched case-insensitively against tag text and
                // rewritten to the field's exact casing, because XmlSerializer matches element
                // names case-sensitively. For example, <retailernumber> and </retailernumber> both
                // become RetailerNumber.
                System.Reflection.FieldInfo[] fields = typeof(ModelInsideData.StartInfo).GetFields();
                foreach (System.Reflection.FieldInfo fi in fields)
                {
                    xmlText = System.Text.RegularExpressions.Regex.Replace(xmlText
                        , fi.Name + ">", fi.Name + ">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }

                System.Xml.XmlReaderSettings xset = new System.Xml.XmlReaderSettings();
                // With no resolver, the reader does not fetch external resources that the document
                // references.
                xset.XmlResolver = null;
                StringReader stringReader = new StringReader(xmlText);
                System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(stringReader, xset);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ModelInsideData.StartInfo));
                ModelInsideData.StartInfo siX = xmlSerializer.Deserialize(xmlReader) as ModelInsideData.StartInfo;
                // The retailer number is checked as text, and the check may rewrite rNum. The
                // rewritten value is then parsed back into the field, so a record is returned only
                // if both the check and the parse succeed.
                string rNum = siX.RetailerNumber.ToString();
                bool IsRet = PRUtility.GeneralFunc.checkRetailerNumber(ref rNum, ref Err);
                if (IsRet)
                    IsRet = long.TryParse(rNum, out siX.RetailerNumber);
                if(!IsRet)
                {
                    // The failure is logged and reported through Err together with the checker's
                    // own message, and the caller gets null.
                    Err = "Get 'Start' data failed, INVALID -  Reatailer Num: " + siX.RetailerNumber.ToString() + "  " + Err;
                    PRUtility.Helper.WriteLog(Err);
                    return null;
                }
                return siX;
            }
            catch (Exception ex)
            {
                PRUtility.Helper.WriteLog(ex.Message);
                Err = "Get 'Start' data failed with ERROR: " + ex.Message;
                return null;
            }
        }
    }
}
