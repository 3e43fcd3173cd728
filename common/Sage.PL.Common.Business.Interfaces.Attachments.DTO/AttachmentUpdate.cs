using System.Collections.Generic;

namespace Sage.PL.Common.Business.Interfaces.Attachments.DTO
{
    /// <summary>The editable part of an attachment: description and tags.</summary>
    public class AttachmentUpdate
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public List<string> Tags { get; set; }
    }
}
