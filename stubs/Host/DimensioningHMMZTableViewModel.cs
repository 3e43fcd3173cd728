// Stand-in for the line dimensioning module, which is not rebuilt: the table of HMMZ document lines.
namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public class DimensioningHMMZTableViewModel : DimensioningTableViewModel
    {
        public DimensioningHMMZTableViewModel(int documentId) : base(documentId)
        {
        }
    }
}
