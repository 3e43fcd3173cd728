/*
 * Reads selling price types, either one by id or the active ones ordered by Id. Both go through
 * one Read helper that maps the four columns by position.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the selling price types from dbo.SellingPriceTypes.
    /// </summary>
    public class SellingPriceTypesRepository : ISellingPriceTypesRepository
    {
        private const string Columns = "SELECT Id, Name, IsGross, IsActive FROM dbo.SellingPriceTypes";

        public SellingPriceType GetById(int id)
        {
            // Returns null when no type has this id.
            return Read(Columns + " WHERE Id = @id", new SqlParameter("@id", id)).FirstOrDefault();
        }

        public List<SellingPriceType> GetActiveSelingPriceTypes()
        {
            // The order by Id matches the order of the types GetProductPricingInfos uses for
            // SellingPrices.
            return Read(Columns + " WHERE IsActive = 1 ORDER BY Id");
        }

        private static List<SellingPriceType> Read(string sql, params SqlParameter[] parameters)
        {
            // The indexes follow Columns; Name becomes null on NULL, while the other three throw
            // on NULL.
            return SqlAccess.Query(sql,
                reader => new SellingPriceType { Id = reader.GetInt32(0), Name = reader[1] as string, IsGross = reader.GetBoolean(2), IsActive = reader.GetBoolean(3) },
                parameters);
        }
    }
}
