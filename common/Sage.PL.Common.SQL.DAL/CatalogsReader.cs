using System.Collections.Generic;
using Lorvomex.Common.DAL;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Reads the catalogs (id and name) of a card index from its catalog table.
    /// </summary>
    public static class CatalogsReader
    {
        /// <param name="table">The catalog table, e.g. "HM.ProductCatalog" (a constant of the caller, not user input).</param>
        public static IDictionary<int, string> Read(string table)
        {
            var result = new Dictionary<int, string>();
            var rows = SqlAccess.Query("SELECT Id, Name FROM " + table + " ORDER BY Name",
                reader => new KeyValuePair<int, string>(reader.GetInt32(0), reader[1] as string));
            foreach (var row in rows)
                result[row.Key] = row.Value;
            return result;
        }
    }
}
