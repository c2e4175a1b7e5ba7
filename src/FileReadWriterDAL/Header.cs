/*
 * Reads and writes the fixed-width header record, whose field layout comes from a header type that
 * DataAccess.CreateHeader supplies at run time. Both readers first ask CreateHeader for that type,
 * return null when it or its assembly is missing, and then delegate to GenericData. GET_OBJECT
 * reads a file path and GET_OBJECT_DATA reads a raw string. GetHeader1 instead parses each
 * non-blank line into five integers itself. GetWriteHeaderData goes the other way: it walks the
 * StructElementAttribute-tagged fields and appends each value, padded to its declared Size, to a
 * caller-owned StringBuilder.
 */
using PRUtility;
using StructSerializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using static PRUtility.Helper;
using DALFactory;
using IDAL;

namespace FileReadWriterDAL
{
    public sealed partial class Header:IHeader
    {
        #region Properties
        /// <summary>
        /// Holds the one-element list built by GetHeaderList; each call to GetHeaderList replaces
        /// it.
        /// </summary>
        private List<Model.HeaderInfo> HED_INFO;
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Get Header from Text file:
        /// 'FILE_PATH' is FILE PATH of Text file
        /// </summary>        

        public Model.HeaderInfo GetHeader(string FILE_PATH, out string Err)
        {
            // Err is cleared first, so an early null return for an empty path leaves Err empty
            // rather than describing the failure.
            Err = "";
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
            
            System.Type typeHeader = null;
            // CreateHeader fills typeHeader through the ref argument; both it and the returned
            // assembly must be non-null before parsing is attempted.
            Assembly a =DataAccess.CreateHeader(ref typeHeader);
            // Getting type of HeaderInfo instance from assembly MODEL
            Model.HeaderInfo Hinf = new Model.HeaderInfo();
            if (typeHeader != null && a!=null)
            {
                GenericData gd = new GenericData();
                // The HeaderInfo created above is discarded here; the caller gets whatever
                // GET_OBJECT returns, with any error text in Err.
                Hinf = gd.GET_OBJECT<Model.HeaderInfo>(typeHeader, FILE_PATH, out Err);
                return Hinf;
            }
            return null;
        }
        
        public Model.HeaderInfo GetHeaderFromData(string DATA)
        {
            if (string.IsNullOrEmpty(DATA))
                return null;
            
            System.Type typeHeader = null;
            Assembly a = DataAccess.CreateHeader(ref typeHeader);
            // Getting type of HeaderInfo instance from assembly MODEL
            Model.HeaderInfo Hinf = new Model.HeaderInfo();
            if (typeHeader != null && a != null)
            {
                GenericData gd = new GenericData();
                // Parses the characters of DATA directly instead of a file; false is the same flag
                // that JENR.GetObject passes as IS_TANDEM.
                Hinf = gd.GET_OBJECT_DATA<Model.HeaderInfo>(typeHeader, DATA.ToCharArray(), false);
                return Hinf;
            }
            else
                return null;
        }

        public Model.HeaderInfo GetHeader1(string FILE_PATH)
        {
            if (string.IsNullOrEmpty(FILE_PATH))
                return null;
            
            System.Type typeHeader = null;
            Assembly a = DataAccess.CreateHeader(ref typeHeader);
            Model.HeaderInfo Hinf = new Model.HeaderInfo();
            if (typeHeader != null && a != null)
            {
                // The query is lazy, so ReadLines opens the file and int.Parse runs only inside
                // the foreach below; a missing file or a non-numeric entry throws there and is not
                // caught in this method.
                IEnumerable<Model.HeaderInfo> h2 = File.ReadLines(FILE_PATH).Where(line => !String.IsNullOrWhiteSpace(line))
                    .Select(line => new { headerRecord = GetHeaderTypes(line, typeHeader) })
                    .Select(d => new Model.HeaderInfo {
                        messageID=int.Parse(d.headerRecord[0]),
                        compressed=int.Parse(d.headerRecord[1]),
                        reason=int.Parse(d.headerRecord[2]),
                        MoreData=int.Parse(d.headerRecord[3]),
                        MsgSeq=int.Parse(d.headerRecord[4])
                    });

                // Each non-blank line overwrites the same fields, so the last such line wins; if
                // the file has none, a default-constructed HeaderInfo is returned.
                foreach (Model.HeaderInfo d in h2)
                {
                    Hinf.messageID = d.messageID;
                    Hinf.compressed = d.compressed;
                    Hinf.reason = d.reason;
                    Hinf.MoreData = d.MoreData;
                    Hinf.MsgSeq = d.MsgSeq;
                }
                return Hinf;
            }

            return null;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Pred has the (char, int) shape of the indexed Where overload; it accepts indices in the
        /// half-open range [position, position + size), e.g. position 3 and size 2 select indices 3
        /// and 4.
        /// </summary>
        private sealed class PositionRange
        {
            public int position;
            public int size;
            public bool Pred(char r, int index)
            {
                return index >= position && index < position + size;
            }
        }
        private IList<Model.HeaderInfo> GetHeaderList(Model.HeaderInfo H_INFO)
        {
            // Rebuilds the shared field on every call rather than appending to it.
            HED_INFO = new List<Model.HeaderInfo>();
            HED_INFO.Add(H_INFO);
            return HED_INFO;
        }

        private string GetHeaderByName(Model.HeaderInfo H_INFO, string NAME)
        {
            // Getting value from object property HeaderInfo by field name
            if (H_INFO == null || string.IsNullOrEmpty(NAME))
                return null;
            try
            {
                // The list always holds just H_INFO, so each foreach below runs once and d ends as
                // that one field's text.
                IEnumerable<Model.HeaderInfo> result = from r in GetHeaderList(H_INFO) select r;
                string d = "";
                // Matching is exact and case-sensitive; any other name falls to default and
                // returns null.
                switch (NAME)
                {
                    case "messageID":
                        foreach (Model.HeaderInfo item in result)
                        {
                            d = item.messageID.ToString();
                        }
                        return d;
                    case "compressed":
                        foreach (Model.HeaderInfo item in result)
                        {
                            d = item.compressed.ToString();
                        }
                        return d;
                    case "reason":
                        foreach (Model.HeaderInfo item in result)
                        {
                            d = item.reason.ToString();
                        }
                        return d;
                    case "MoreData":
                        foreach (Model.HeaderInfo item in result)
                        {
                            d = item.MoreData.ToString();
                        }
                        return d;
                    case "MsgSeq":
                        foreach (Model.HeaderInfo item in result)
                        {
                            d = item.MsgSeq.ToString();
                        }
                        return d;

                    default:
                        return null;
                }


            }
            catch (Exception Ex)
            {
                // Failures are logged and turned into a null result, the same value returned for
                // an unknown name.
                Helper.WriteLog(Ex.Message);
                return null;
            }
        }

        #endregion

        #region Write Data into File Methods

        #region Public Methods

        /// <summary>
        /// Returns data for Header Model as string (not to append into file)
        /// </summary>
        public void GetWriteHeaderData(Model.HeaderInfo H_INFO, ref StringBuilder S_B)
        {
            System.Type typeHeader = null;
            Assembly a = DataAccess.CreateHeader(ref typeHeader);
            if (typeHeader != null && a != null)
            {
                // Output order follows the order GetFields returns, so the written record only
                // lines up with a reader that walks fields the same way.
                FieldInfo[] objFI = typeHeader.GetFields();
                foreach (FieldInfo obj in objFI)
                {
                    object[] cAttributes = obj.GetCustomAttributes(typeof(StructElementAttribute), false);
                    if (cAttributes != null)
                    {
                        foreach (Attribute attrTemp in cAttributes)
                        {
                            StructElementAttribute attr = attrTemp as StructElementAttribute;
                            if (attr != null)
                            {

                                // Throws if H_INFO or a field value is null, since ToString is
                                // called without a check; nothing here catches it, and S_B is
                                // appended to and never cleared.
                                S_B.Append(Helper.GetFormatData(obj.GetValue(H_INFO).ToString(), attr.Size,true,true));
                            }
                        }
                    }
                }
                
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
