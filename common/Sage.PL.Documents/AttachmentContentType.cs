using System;

namespace Sage.PL.Documents
{
    /// <summary>What an attachment's content stands for (e.g. the document's visualisation), by its guid.</summary>
    public class AttachmentContentType
    {
        public static readonly AttachmentContentType Empty = new AttachmentContentType(Guid.Empty);

        public AttachmentContentType(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }
    }
}
