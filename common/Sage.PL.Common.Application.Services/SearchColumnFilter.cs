using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application.Services
{
    /// <summary>The filter of a card index's search columns; nothing reads it yet.</summary>
    public class SearchColumnFilter : ISearchColumnFilter
    {
    }
}
