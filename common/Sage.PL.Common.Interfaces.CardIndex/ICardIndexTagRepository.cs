using System.Collections.Generic;
using Sage.PL.Common.Interfaces.Entities;
using Sage.PL.Common.Interfaces.Events;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The tags of a card index of <typeparamref name="T"/> and their assignment to records.
    /// </summary>
    public interface ICardIndexTagRepository<T>
    {
        event TagsCleanupEventHandler CleanupRequested;
        IEnumerable<CardIndexTag> GetAllTags();
        IEnumerable<CardIndexTag> GetAvailableTags();
        void SetTag(int id, string tag);
        void SetTags(IEnumerable<int> iterator, string tag);
        SetTagsMethod SetTagsMethodSelector();
    }
}
