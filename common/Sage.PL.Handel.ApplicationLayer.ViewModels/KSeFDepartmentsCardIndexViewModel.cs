/*
 * Lists KSeF departments through the generic CardIndexViewModel, adding nothing of its own; its
 * rows come from the queryable source given to the constructor.
 */
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.Interfaces.DTO.CardIndex;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF departments card index.</summary>
    public class KSeFDepartmentsCardIndexViewModel : CardIndexViewModel<KSeFDepartmentCardIndexDTO>
    {
        public KSeFDepartmentsCardIndexViewModel(ICardIndexQueryableSource<KSeFDepartmentCardIndexDTO> source) : base(source)
        {
        }
    }
}
