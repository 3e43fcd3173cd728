using System;
using System.IO;
using System.Text;

namespace Sage.PL.Documents
{
    /// <summary>A link attachment; its content is the address as text.</summary>
    public class AttachmentLink : Attachment
    {
        public AttachmentLink(AttachmentContentType contentType, Uri link, string description)
            : base(AttachmentType.Link, contentType, link.ToString(), description, new MemoryStream(Encoding.UTF8.GetBytes(link.ToString())))
        {
        }
    }
}
