using System.Threading.Tasks;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Remembers, per card index, the items the user opened last.
    /// </summary>
    public interface ICardIndexLastViewedItemsRepository
    {
        Task SaveLastViewedItemsAsync(string cardIndexName, int itemId);
    }
}
