/*
 * Hands raw SQL queries to the EF6 Database it wraps, with the parameters passed through
 * unchanged.
 */
using System.Collections.Generic;
using EfDatabase = System.Data.Entity.Database;

namespace Sage.PL.Common.Tools.StaticDependenciesWrappers.Entity
{
    /// <summary>
    /// Raw SQL of an EF6 context's database.
    /// </summary>
    public class DatabaseWrapper
    {
        private readonly EfDatabase database;

        public DatabaseWrapper(EfDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Rows come from EF6's SqlQuery, which runs the query when the result is enumerated.
        /// </summary>
        public IEnumerable<T> SqlQuery<T>(string sql, params object[] parameters) =>
            database.SqlQuery<T>(sql, parameters);
    }
}
