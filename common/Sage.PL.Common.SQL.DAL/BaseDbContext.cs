using System.Data.Entity;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// EF6 context on the company database. The schema is not created or migrated by EF: the
    /// tables come from common/Schema.sql.
    /// </summary>
    public class BaseDbContext : DbContext
    {
        static BaseDbContext()
        {
            System.Data.Entity.Database.SetInitializer<BaseDbContext>(null);
        }

        public BaseDbContext() : base(ConnectionStringSupplier.SAConnectionString)
        {
        }
    }
}
