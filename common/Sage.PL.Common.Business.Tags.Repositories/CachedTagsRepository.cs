using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Caching;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Business.Interfaces.Tags.DTO;
using Sage.PL.Common.Business.Interfaces.Tags.Repositories;
using Sage.PL.Common.Interfaces.Events;

namespace Sage.PL.Common.Business.Tags.Repositories
{
    /// <summary>
    /// The tags of an owner are the dictionary elements of the kind Common.TagOwners names for
    /// it (SSCommon.STElements). They are kept for five minutes; when an owner's tags are dropped,
    /// CleanupRequested tells it.
    /// </summary>
    public class CachedTagsRepository : ICachedTagsRepository
    {
        private static readonly TimeSpan Lifetime = TimeSpan.FromMinutes(5);

        private readonly MemoryCache cache = new MemoryCache("CachedTagsRepository");

        public event TagsCleanupEventHandler CleanupRequested;

        public IEnumerable<Tag> Get(string owner, Func<Tag, bool> filter = null)
        {
            var tags = cache.Get(owner) as List<Tag>;
            if (tags == null)
            {
                tags = Load(owner);
                cache.Set(owner, tags, new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.Add(Lifetime),
                    RemovedCallback = args => CleanupRequested?.Invoke(this, new TagsCleanupEventArgs(args.CacheItem.Key))
                });
            }
            return filter == null ? tags : tags.Where(filter);
        }

        private static List<Tag> Load(string owner) =>
            SqlAccess.Query("SELECT e.Id, e.Shortcut, e.Title, e.Active FROM SSCommon.STElements e " +
                "JOIN Common.TagOwners o ON o.KindGuid = e.KindGuid WHERE o.Owner = @owner ORDER BY e.Shortcut",
                r => new Tag
                {
                    Id = r.Get<int>("Id"),
                    Shortcut = r.Get<string>("Shortcut"),
                    Name = r.Get<string>("Title"),
                    IsActive = r.Get<bool>("Active")
                },
                new SqlParameter("@owner", owner));
    }
}
