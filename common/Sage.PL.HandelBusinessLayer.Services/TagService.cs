using System.Collections.Generic;
using Lorvomex.Common.DAL;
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
            return SqlAccess.Query("SELECT Id, Text FROM dbo.ProductTags ORDER BY Id",
                reader => new Tag { Id = reader.GetInt32(0), Text = reader.IsDBNull(1) ? null : reader.GetString(1) });
        }
    }
}
