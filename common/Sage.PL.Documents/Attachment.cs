using System;
using System.IO;

namespace Sage.PL.Documents
{
    /// <summary>An attachment of a stored document: a file (PDF, XML, other) or a link, with its content.</summary>
    public class Attachment
    {
        public Attachment(AttachmentType type, AttachmentContentType contentType, string name, string description, Stream content)
        {
            Type = type;
            ContentType = contentType ?? AttachmentContentType.Empty;
            Name = name;
            Description = description;
            Content = content;
        }

        /// <summary>Id in the store; 0 until the document is saved.</summary>
        public int Id { get; set; }
        public AttachmentType Type { get; }
        public AttachmentContentType ContentType { get; }
        public string Name { get; }
        public string Description { get; }
        public Stream Content { get; }
    }
}
