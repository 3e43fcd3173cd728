// Stand-in for the line dimensioning module, which is not rebuilt: the table of HMSP document lines.
namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public class DimensioningHMSPTableViewModel : DimensioningTableViewModel
    {
        public DimensioningHMSPTableViewModel(int documentId) : base(documentId)
        {
        }
    }
}
