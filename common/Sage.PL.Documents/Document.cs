using System;
using System.Collections.Generic;

namespace Sage.PL.Documents
{
    /// <summary>
    /// A document of the document store; attachments added or removed are written by
    /// <see cref="Services.FDocuments.SaveDocument"/>.
    /// </summary>
    public class Document : IDocument
    {
        private readonly List<Attachment> _attachments = new List<Attachment>();

        public Document(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }
        public IEnumerable<Attachment> Attachments => _attachments;
        internal List<Attachment> Removed { get; } = new List<Attachment>();

        public void AddAttachment(Attachment attachment) => _attachments.Add(attachment);

        public void RemoveAttachment(Attachment attachment)
        {
            if (_attachments.Remove(attachment))
                Removed.Add(attachment);
        }
    }
}
