using System;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>A dictionary (a list of elements such as markers or kinds), by shortcut or guid.</summary>
    public class Dictionary
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name ?? Shortcut;
        }
    }
}
