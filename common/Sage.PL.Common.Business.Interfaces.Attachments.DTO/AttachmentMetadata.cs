using System;
using System.Collections.Generic;

namespace Sage.PL.Common.Business.Interfaces.Attachments.DTO
{
    /// <summary>Description of a stored attachment: its file name, owner (type and id), author, time and tags.</summary>
    public class AttachmentMetadata
    {
        public AttachmentMetadata()
        {
            Tags = new List<string>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string OwnerType { get; set; }

        public int OwnerId { get; set; }

        public int CreatedByUserId { get; set; }

        public DateTime CreatedDateTime { get; set; }

        public List<string> Tags { get; set; }
    }
}
