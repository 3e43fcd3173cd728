namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The grid of a card index, as its commands see it.
    /// </summary>
    public interface ICardIndexGrid
    {
        int SelectedRowsCount { get; }

        /// <summary>
        /// The SQL of the rows chosen: with <paramref name="selectedOnly"/> the selected rows, else
        /// all rows passing the filter. A query returning the rows' ids, or "?" followed by a
        /// condition on the id (e.g. "? IN (1,2)").
        /// </summary>
        string GetActiveSqlFilter(bool selectedOnly);
    }
}
