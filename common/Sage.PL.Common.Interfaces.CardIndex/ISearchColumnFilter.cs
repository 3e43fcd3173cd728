namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>The filter of a card index's search columns (the card index control takes it; it calls none of it).</summary>
    public interface ISearchColumnFilter
    {
    }
}
