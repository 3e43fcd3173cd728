/*
 * Holds one trade-document attachment: the file and its thumbnail as byte arrays, who added it and
 * when, and the owning record as the pair DocumentId and TableId.
 */
using System;

namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>A file attached to a trade document, as the attachments service returns it.</summary>
    public class DocumentAttachment
    {
        public int Id { get; set; }

        public string FileName { get; set; }

        public string Description { get; set; }

        public byte[] File { get; set; }

        public byte[] PictureThumbnail { get; set; }

        public int State { get; set; }

        public string TemporaryFilePath { get; set; }

        public DateTime AddTime { get; set; }

        public int UserId { get; set; }

        public string UserInfo { get; set; }

        public int DocumentId { get; set; }

        /// <summary>
        /// Tells which table DocumentId belongs to; the Tables enum lists these ids.
        /// </summary>
        public int TableId { get; set; }
    }
}
