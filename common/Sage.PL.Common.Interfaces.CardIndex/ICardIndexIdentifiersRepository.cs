namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>Identifiers of the card indexes (the card index control takes it; it calls none of it).</summary>
    public interface ICardIndexIdentifiersRepository
    {
    }
}
