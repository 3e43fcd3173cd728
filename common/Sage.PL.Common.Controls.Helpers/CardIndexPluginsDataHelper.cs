using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>
    /// Reads what the side bars of the card index a command came from have chosen.
    /// </summary>
    public static class CardIndexPluginsDataHelper
    {
        public static int? GetSelectedKindId(CardIndexCommandParam parameter, bool includeFilters)
        {
            return parameter?.GetInterface<ICardIndexPluginsData>()?.GetSelectedKindId(includeFilters);
        }

        public static int? GetSelectedCatalogId(CardIndexCommandParam parameter, bool includeFilters)
        {
            return parameter?.GetInterface<ICardIndexPluginsData>()?.GetSelectedCatalogId(includeFilters);
        }
    }
}
