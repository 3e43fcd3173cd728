using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.HandelBusinessLayer.Interfaces.Navigators;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The product kinds of the company database (dbo.ProductKinds).
    /// </summary>
    public class ProductKindsRepository : ICardIndexKindRepository<ProductKind>, IProductKindsRepository, IProductKindsNavigator
    {
        public List<ProductKind> GetAll()
        {
            var result = new List<ProductKind>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("SELECT Id, Shortcut, Name FROM dbo.ProductKinds ORDER BY Shortcut", connection).ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new ProductKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
                }
            }
            return result;
        }

        IList<ProductKind> ICardIndexKindRepository<ProductKind>.GetAll() => GetAll();

        IEnumerable<ProductKind> IProductKindsRepository.GetAll() => GetAll();
    }
}
