using Lorvomex.Common.Defs;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Forte.Dictionaries.Interfaces.Services
{
    /// <summary>Reads dictionaries (their name and shortcut) by identifier.</summary>
    public interface IDictionaryService
    {
        /// <summary>The dictionary with this guid (or id); null with success when there is none.</summary>
        IResult GetDictionary(CIdentifier id, out Dictionary dictionary);
    }
}
