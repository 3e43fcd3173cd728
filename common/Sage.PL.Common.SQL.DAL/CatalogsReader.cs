using System.Collections.Generic;
using System.Data.SqlClient;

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
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("SELECT Id, Name FROM " + table + " ORDER BY Name", connection).ExecuteReader())
                {
                    while (reader.Read())
                        result[reader.GetInt32(0)] = reader[1] as string;
                }
            }
            return result;
        }
    }
}
