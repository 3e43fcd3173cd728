/*
 * Turns an element-kind identifier into a list of DictionaryElement. A shortcut is first resolved
 * to the kind's Guid in SSCommon.STElementKinds. FElements then loads the elements, and each one
 * is copied into the metadata DTO.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>
    /// Dictionary elements of the company database (SSCommon.STElements of one element kind,
    /// the kinds in SSCommon.STElementKinds), read through <see cref="FElements"/>.
    /// </summary>
    public class DictionaryElementsRepository : Sage.PL.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository
    {
        public IEnumerable<DictionaryElement> GetElements(string dictShortcut, bool readExtendedAttributes)
        {
            var guid = SqlAccess.Scalar("SELECT Guid FROM SSCommon.STElementKinds WHERE Shortcut = @shortcut", new SqlParameter("@shortcut", dictShortcut));
            // A null result means no kind was found and gives an empty list rather than an error.
            return guid == null ? new List<DictionaryElement>() : GetElements((Guid)guid, readExtendedAttributes);
        }

        public IEnumerable<DictionaryElement> GetElements(Guid dictGuid, bool readExtendedAttributes = true)
        {
            var result = FElements.GetElements(new CIdentifier(dictGuid), readExtendedAttributes, out var elements);
            // A failed read throws InvalidOperationException with FElements' message, so callers
            // never get a partial list.
            if (!result.Success)
            {
                throw new InvalidOperationException(result.Message);
            }
            // Title is mapped to Description and Active to IsActive. Elements without extended
            // attributes keep null, not an empty array. ToList makes the copy immediately.
            return elements.Select(e => new DictionaryElement
            {
                Id = e.Id.IntId,
                Guid = e.Id.GuidId,
                Shortcut = e.Shortcut,
                Description = e.Title,
                IsActive = e.Active,
                ExtendedAttributes = e.ExtendedAttributes?.Select(a => new ExAttribute { Name = a.Name, Value = a.Value }).ToArray()
            }).ToList();
        }
    }
}
