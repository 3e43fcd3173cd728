using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>Elements of the trade dictionaries, optionally narrowed by related-field values on the server.</summary>
    public interface ITradeDictionaryElementsService
    {
        IEnumerable<DictionaryElement> GetElements(string dictShortcut, Dictionary<string, object> serverFilterParams);
    }
}
