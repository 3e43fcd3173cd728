using System;
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.DTO;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Dictionaries offered in the lookups of the document screens.</summary>
    public interface IFieldLookupRepository
    {
        /// <summary>Accounting schemes for the owner; <paramref name="accountingSchemeId"/> narrows the list to one scheme.</summary>
        IEnumerable<IAccountingScheme> GetAccountingSchemeLookup(AccountingSchemeOwner.AccountingSchemeOwnerName owner, string currentPattern, int? accountingSchemeId = null);

        IEnumerable<FieldLookup> GetLookupDataFromDictionaryByGuid(Guid dictionaryGuid);

        IEnumerable<FieldLookup> GetInventoryDocumentKindLookup(int documentCharacterId);

        /// <summary>The markers (tags) offered for documents of the owner, with the current one among them.</summary>
        IEnumerable<FieldLookup> GetTagLookupByTagOwner(string tagOwner, string currentTag);
    }
}
