namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Tells, per card index name (e.g. "Towary"), which view the user chose to see.
    /// </summary>
    public interface ICardIndexViewSelector
    {
        CardIndexViewVisibility GetViewVisibility(string cardIndexName);
    }
}
