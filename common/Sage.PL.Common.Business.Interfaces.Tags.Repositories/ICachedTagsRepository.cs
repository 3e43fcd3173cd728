using System;
using System.Collections.Generic;
using Sage.PL.Common.Business.Interfaces.Tags.DTO;
using Sage.PL.Common.Interfaces.Events;

namespace Sage.PL.Common.Business.Interfaces.Tags.Repositories
{
    /// <summary>
    /// The tags of every owner, kept in memory; CleanupRequested tells that an owner's tags were
    /// dropped from the cache.
    /// </summary>
    public interface ICachedTagsRepository
    {
        event TagsCleanupEventHandler CleanupRequested;

        IEnumerable<Tag> Get(string owner, Func<Tag, bool> filter = null);
    }
}
