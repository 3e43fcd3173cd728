using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.HandelBusinessLayer.ValueType;

namespace Sage.PL.HandelBusinessLayer.Services
{
    /// <summary>
    /// Reads the product tags of the company database.
    /// </summary>
    public class TagService
    {
        /// <summary>The product tags, in id order.</summary>
        public List<Tag> GetProductTags()
        {
            var tags = new List<Tag>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            using (var command = new SqlCommand("SELECT Id, Text FROM dbo.ProductTags ORDER BY Id", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tags.Add(new Tag { Id = reader.GetInt32(0), Text = reader.IsDBNull(1) ? null : reader.GetString(1) });
                    }
                }
            }
            return tags;
        }
    }
}
