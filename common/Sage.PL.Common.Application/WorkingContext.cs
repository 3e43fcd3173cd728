using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Unit of work the repositories read through: one database context per context type, shared
    /// by every query made with this working context.
    /// </summary>
    public class WorkingContext : IDisposable
    {
        private readonly Dictionary<Type, DbContext> contexts = new Dictionary<Type, DbContext>();

        /// <summary>The context of type T of this unit of work, created on first use.</summary>
        public T GetDbContext<T>() where T : DbContext, new()
        {
            if (!contexts.TryGetValue(typeof(T), out var context))
            {
                context = new T();
                contexts.Add(typeof(T), context);
            }
            return (T)context;
        }

        public void Dispose()
        {
            foreach (var context in contexts.Values)
                context.Dispose();
            contexts.Clear();
        }
    }
}
