/*
 * Reads every currency, ordered by shortcut, into Currency objects with direct SQL. GetIQueryable
 * builds the same in-memory list and wraps it, so its queries run in memory and the working
 * context goes unused.
 */
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The currencies of the company database (dbo.Currencies).
    /// </summary>
    public class CurrenciesRepository : ICurrenciesRepository
    {
        public IQueryable<Currency> GetIQueryable(WorkingContext workingContext)
        {
            return GetAll().AsQueryable();
        }

        public System.Collections.Generic.List<Currency> GetAll()
        {
            // The query runs again on each call; nothing is cached.
            return SqlAccess.Query("SELECT Id, Shortcut, Name, IsActive FROM dbo.Currencies ORDER BY Shortcut",
                r => new Currency { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name"), IsActive = r.Get<bool>("IsActive") });
        }
    }
}
