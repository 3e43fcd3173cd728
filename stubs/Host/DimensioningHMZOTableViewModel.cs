// Stand-in for the line dimensioning module, which is not rebuilt: the table of HMZO document lines.
namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public class DimensioningHMZOTableViewModel : DimensioningTableViewModel
    {
        public DimensioningHMZOTableViewModel(int documentId) : base(documentId)
        {
        }
    }
}
