using System.Linq;

namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding an element of a dictionary; Elements are the elements to choose from.</summary>
    public class DictionaryField : AdditionalField
    {
        public IQueryable Elements { get; set; }
    }
}
