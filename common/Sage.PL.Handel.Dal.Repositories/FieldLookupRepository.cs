/*
 * Supplies the lookup lists of document screens from several tables, with each query sorted for
 * display. The accounting scheme and tag lists include inactive rows only when they match the
 * caller's current value. This lets a value already on a document still show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Repositories;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Dictionaries of the document screens: accounting schemes (HM.AccountingSchemes), dictionary
    /// entries (HM.DictionaryEntries, by dictionary guid) and inventory document kinds (HM.DocumentKinds).
    /// </summary>
    public class FieldLookupRepository : IFieldLookupRepository
    {
        public IEnumerable<IAccountingScheme> GetAccountingSchemeLookup(AccountingSchemeOwner.AccountingSchemeOwnerName owner, string currentPattern, int? accountingSchemeId = null)
        {
            // A null scheme id leaves only the owner filter. A null current pattern becomes an
            // empty string. For example, an inactive pattern equal to the current one is still
            // returned.
            return InventorySql.Read("SELECT Id, Pattern, Name FROM HM.AccountingSchemes WHERE Owner = @owner AND (@id IS NULL OR Id = @id) AND (Active = 1 OR Pattern = @current) ORDER BY Pattern",
                r => (IAccountingScheme)new AccountingSchemeLookup(r.Get<int>("Id"), r.Get<string>("Pattern"), r.Get<string>("Name")),
                "@owner", (int)owner, "@id", accountingSchemeId, "@current", currentPattern ?? string.Empty);
        }

        public IEnumerable<FieldLookup> GetLookupDataFromDictionaryByGuid(Guid dictionaryGuid)
        {
            // Returns entries of one dictionary, chosen by its Guid.
            return InventorySql.Read("SELECT Id, Shortcut, Name FROM HM.DictionaryEntries WHERE DictionaryGuid = @guid ORDER BY Shortcut",
                r => new FieldLookup { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name") }, "@guid", dictionaryGuid);
        }

        public IEnumerable<FieldLookup> GetInventoryDocumentKindLookup(int documentCharacterId)
        {
            // Returns the document kinds of one document character.
            return InventorySql.Read("SELECT Id, Shortcut, Name FROM HM.DocumentKinds WHERE DocumentCharacter = @character ORDER BY Shortcut",
                r => new FieldLookup { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name") }, "@character", documentCharacterId);
        }

        public IEnumerable<FieldLookup> GetTagLookupByTagOwner(string tagOwner, string currentTag)
        {
            // Returns the tags of one owner, plus an inactive tag when it is the current one; a
            // null current tag becomes an empty string.
            return InventorySql.Read("SELECT Id, Shortcut, Name FROM HM.DocumentTags WHERE TagOwner = @owner AND (Active = 1 OR Shortcut = @current) ORDER BY Shortcut",
                r => new FieldLookup { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name") }, "@owner", tagOwner, "@current", currentTag ?? string.Empty);
        }

        /// <summary>
        /// Immutable holder built from each scheme row.
        /// </summary>
        private class AccountingSchemeLookup : IAccountingScheme
        {
            public AccountingSchemeLookup(int id, string pattern, string name)
            {
                AccountingSchemeId = id;
                AccountingPattern = pattern;
                Name = name;
            }

            public int AccountingSchemeId { get; }
            public string AccountingPattern { get; }
            public string Name { get; }
        }
    }
}
