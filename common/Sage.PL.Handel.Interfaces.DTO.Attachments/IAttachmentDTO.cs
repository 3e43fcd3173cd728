/*
 * Describes one document attachment: its file name, description, contents, thumbnail and state,
 * and who added it and when.
 */
namespace Sage.PL.Handel.Interfaces.DTO.Attachments
{
    /// <summary>
    /// One attachment of a document.
    /// </summary>
    public interface IAttachmentDTO
    {

        int Id { get; set; }
        string FileName { get; set; }
        string Description { get; set; }
        /// <summary>
        /// The full file contents are held in memory as bytes.
        /// </summary>
        byte[] File { get; set; }
        byte[] PictureThumbnail { get; set; }
        int State { get; set; }
        string TemporaryFilePath { get; set; }
        System.DateTime AddTime { get; set; }
        int UserId { get; set; }
        string UserInfo { get; set; }
    }
}
