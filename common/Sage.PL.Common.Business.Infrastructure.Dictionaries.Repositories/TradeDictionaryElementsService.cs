/*
 * Reads the elements of one trade dictionary, sorted by shortcut. Each server filter whose key is
 * a known column adds an equality condition. Rows come back as TradeDictionaryElement typed as
 * DictionaryElement.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>
    /// Elements of the trade dictionaries (HM.TradeDictionaryElements, by dictionary shortcut).
    /// Server filter values narrow the read on the columns of the same name; other names are
    /// ignored.
    /// </summary>
    public class TradeDictionaryElementsService : ITradeDictionaryElementsService
    {
        /// <summary>
        /// Only these names are ever written into the SQL text. The match is case-sensitive, so
        /// "isActive" is ignored.
        /// </summary>
        private static readonly string[] FilterColumns = { "Shortcut", "Description", "IsActive", "DocumentTypeId", "IsVatRegister" };

        public IEnumerable<DictionaryElement> GetElements(string dictShortcut, Dictionary<string, object> serverFilterParams)
        {
            var sql = "SELECT Id, Guid, Shortcut, Description, IsActive, DocumentTypeId, IsVatRegister FROM HM.TradeDictionaryElements WHERE DictionaryShortcut = @dict";
            var parameters = new List<SqlParameter> { new SqlParameter("@dict", dictShortcut) };
            // A null filter dictionary adds no conditions.
            foreach (var filter in (serverFilterParams ?? new Dictionary<string, object>()).Where(f => FilterColumns.Contains(f.Key)))
            {
                // Example: {"IsActive": true, "Foo": 1} adds " AND IsActive = @IsActive" with
                // @IsActive = true, and Foo is skipped. Values are always sent as parameters.
                sql += $" AND {filter.Key} = @{filter.Key}";
                parameters.Add(new SqlParameter("@" + filter.Key, filter.Value));
            }
            // The cast makes the query return DictionaryElement, the method's element type. ORDER
            // BY is appended after all the filter conditions.
            return SqlAccess.Query(sql + " ORDER BY Shortcut", r => (DictionaryElement)new TradeDictionaryElement
            {
                Id = r.Get<int>("Id"),
                Guid = r.Get<System.Guid>("Guid"),
                Shortcut = r.Get<string>("Shortcut"),
                Description = r.Get<string>("Description"),
                IsActive = r.Get<bool>("IsActive"),
                DocumentTypeId = r.Get<int>("DocumentTypeId"),
                IsVatRegister = r.Get<bool>("IsVatRegister")
            }, parameters.ToArray());
        }
    }
}
