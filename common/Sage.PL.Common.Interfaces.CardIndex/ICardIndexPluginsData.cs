namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// What the side bars of a card index have chosen: the kind and the catalog.
    /// </summary>
    public interface ICardIndexPluginsData
    {
        /// <summary>The kind chosen in the kinds side bar; with <paramref name="includeFilters"/> also the one the active filter sets.</summary>
        int? GetSelectedKindId(bool includeFilters);

        /// <summary>The catalog chosen in the catalogs side bar; with <paramref name="includeFilters"/> also the one the active filter sets.</summary>
        int? GetSelectedCatalogId(bool includeFilters);
    }
}
