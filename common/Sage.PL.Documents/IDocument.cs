using System;
using System.Collections.Generic;

namespace Sage.PL.Documents
{
    /// <summary>A document of the document store with its attachments.</summary>
    public interface IDocument
    {
        Guid Guid { get; }
        IEnumerable<Attachment> Attachments { get; }
        void AddAttachment(Attachment attachment);
        void RemoveAttachment(Attachment attachment);
    }
}
