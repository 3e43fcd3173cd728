using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Repositories
{
    /// <summary>Dictionaries held in memory; the program fills them, and they are read like stored ones.</summary>
    public interface IMemoryElementsRepository
    {
        void SetElements(MemoryDictionary dictionary, IEnumerable<MemoryDictionaryElement> elements);
    }
}
