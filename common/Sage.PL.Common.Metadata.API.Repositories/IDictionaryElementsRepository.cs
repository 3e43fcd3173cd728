using System;
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Repositories
{
    /// <summary>Elements of a dictionary given by shortcut or guid, with or without their extended attributes.</summary>
    public interface IDictionaryElementsRepository
    {
        IEnumerable<DictionaryElement> GetElements(string dictShortcut, bool readExtendedAttributes);

        IEnumerable<DictionaryElement> GetElements(Guid dictGuid, bool readExtendedAttributes = true);
    }
}
