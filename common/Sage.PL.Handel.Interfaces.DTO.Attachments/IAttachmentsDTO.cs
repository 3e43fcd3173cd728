namespace Sage.PL.Handel.Interfaces.DTO.Attachments
{
    /// <summary>
    /// A document with attachments.
    /// </summary>
    public interface IAttachmentsDTO
    {

        System.Collections.Generic.IList<IAttachmentDTO> Attachments { get; set; }
    }
}
