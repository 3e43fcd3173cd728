using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.BusinessLayer.Metadata.Entities.Products;
using Sage.PL.Handel.Interfaces.Metadata.Repositories;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The products of the company database (dbo.Products) as the metadata layer reads them.
    /// </summary>
    public class MetadataProductRepository : IProductRepository
    {
        public Product GetProduct(int id)
        {
            return SqlAccess.Query("SELECT Id, KindId FROM dbo.Products WHERE Id = @id",
                r => new Product { Id = r.Get<int>("Id"), KindId = r.Get<int?>("KindId") ?? 0 }, new SqlParameter("@id", id)).FirstOrDefault();
        }
    }
}
