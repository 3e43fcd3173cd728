/*
 * Card index view model for change history rows; all listing and querying behaviour comes from
 * CardIndexViewModel, fed by the source given to the constructor.
 */
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.Interfaces.DTO.CardIndex;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The change history card index.</summary>
    public class ChangeHistoryCardIndexViewModel : CardIndexViewModel<ChangeHistoryCardIndexDTO>
    {
        public ChangeHistoryCardIndexViewModel(ICardIndexQueryableSource<ChangeHistoryCardIndexDTO> source) : base(source)
        {
        }
    }
}
