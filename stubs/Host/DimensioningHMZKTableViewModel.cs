// Stand-in for the line dimensioning module, which is not rebuilt: the table of HMZK document lines.
namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public class DimensioningHMZKTableViewModel : DimensioningTableViewModel
    {
        public DimensioningHMZKTableViewModel(int documentId) : base(documentId)
        {
        }
    }
}
