using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Metadata.Infrastructure.Tools
{
    /// <summary>
    /// Source of a server-mode look-up: the rows of T of context TContext, read untracked in its
    /// own working context, with the filter parameters the look-up sets.
    /// </summary>
    public abstract class ServerModeQueryableSource<TContext, T> : IServerModeQueryableSource
        where TContext : DbContext, new()
        where T : class
    {
        public IDictionary<string, object> FilterParameters { get; } = new Dictionary<string, object>();

        /// <summary>Unit of work the source reads in.</summary>
        protected WorkingContext WorkingContext { get; } = new WorkingContext();

        public IQueryable GetQueryable()
        {
            return CreateQueryable();
        }

        protected virtual IQueryable CreateQueryable()
        {
            return CreateDefaultQueryable();
        }

        /// <summary>All rows of T.</summary>
        protected IQueryable<T> CreateDefaultQueryable()
        {
            return GetDbContext().Set<T>().AsNoTracking();
        }

        protected TContext GetDbContext()
        {
            return WorkingContext.GetDbContext<TContext>();
        }

        /// <summary>The filter parameter of that name, or the default when it is not set.</summary>
        protected TValue GetFilterParameter<TValue>(string name, TValue defaultValue)
        {
            return FilterParameters.TryGetValue(name, out var value) && value is TValue typed ? typed : defaultValue;
        }
    }
}
