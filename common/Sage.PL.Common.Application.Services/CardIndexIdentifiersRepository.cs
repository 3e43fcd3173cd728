using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application.Services
{
    /// <summary>Identifiers of the card indexes; nothing reads them yet.</summary>
    public class CardIndexIdentifiersRepository : ICardIndexIdentifiersRepository
    {
    }
}
