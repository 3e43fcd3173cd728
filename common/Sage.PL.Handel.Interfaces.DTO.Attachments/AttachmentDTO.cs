/*
 * Plain data carrier behind IAttachmentDTO: the attached file's bytes and a thumbnail's bytes, its
 * name and description, a state number, a temporary file path, and the adding user's id, info and
 * time.
 */
using System;

namespace Sage.PL.Handel.Interfaces.DTO.Attachments
{
    /// <summary>A file attached to a document, as the document screens carry it.</summary>
    public class AttachmentDTO : IAttachmentDTO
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
    }
}
