/*
 * Lists every product kind from dbo.ProductKinds, sorted by shortcut. The public GetAll returns a
 * List, and the two explicit interface implementations forward to it, so all three interfaces see
 * the same query and order.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;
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
            // Shortcut and Name are read with "as string", so a NULL column becomes null; Id uses
            // GetInt32 and would throw on NULL.
            return SqlAccess.Query("SELECT Id, Shortcut, Name FROM dbo.ProductKinds ORDER BY Shortcut",
                reader => new ProductKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
        }

        IList<ProductKind> ICardIndexKindRepository<ProductKind>.GetAll() => GetAll();

        IEnumerable<ProductKind> IProductKindsRepository.GetAll() => GetAll();
    }
}
