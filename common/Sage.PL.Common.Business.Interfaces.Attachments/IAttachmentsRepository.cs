using System.Collections.Generic;
using Sage.PL.Common.Business.Interfaces.Attachments.DTO;

namespace Sage.PL.Common.Business.Interfaces.Attachments
{
    /// <summary>Attachments stored for the program's records, by owner type and owner id.</summary>
    public interface IAttachmentsRepository
    {
        IList<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId);

        byte[] GetAttachmentContent(int id);

        int CreateAttachment(AttachmentMetadata metadata, byte[] content);

        void UpdateAttachment(AttachmentUpdate update);

        void DeleteAttachment(int id);
    }
}
