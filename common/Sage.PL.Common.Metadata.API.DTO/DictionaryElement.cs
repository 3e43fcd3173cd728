using System;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>An element of a dictionary, with its extended attributes.</summary>
    public class DictionaryElement
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Shortcut { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public ExAttribute[] ExtendedAttributes { get; set; }
    }
}
