// Stand-in for the line dimensioning module, which is not rebuilt: the table of HMOffers document lines.
namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public class DimensioningHMOffersTableViewModel : DimensioningTableViewModel
    {
        public DimensioningHMOffersTableViewModel(int documentId) : base(documentId)
        {
        }
    }
}
