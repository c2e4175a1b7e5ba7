using StructSerializer;

namespace Model
{
    /// <summary>
    /// Header of a message from the host
    /// </summary>
    public class HeaderInfo
    {
        [StructElement(Position = 0, Size = 4)]
        public int messageID;
        [StructElement(Position = 4, Size = 1)]
        public int compressed;
        [StructElement(Position = 5, Size = 2)]
        public int reason;
        [StructElement(Position = 7, Size = 1)]
        public int MoreData;
        [StructElement(Position = 8, Size = 4)]
        public int MsgSeq;
    }

    /// <summary>
    /// Header of the club files
    /// </summary>
    public class HeaderClubsInfo
    {
        [StructElement(Position = 0, Size = 4)]
        public int messageID;
        [StructElement(Position = 4, Size = 2)]
        public int club_type;
        [StructElement(Position = 6, Size = 4)]
        public int MsgSeq;
    }

    /// <summary>
    /// Header of a download file
    /// </summary>
    public class HeaderDownloadInfo
    {
        [StructElement(Position = 0, Size = 4)]
        public int messageID;
        [StructElement(Position = 4, Size = 4)]
        public int file_number;
        [StructElement(Position = 8, Size = 4)]
        public int block_number;
    }
}
