using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Common.Application.ViewModels
{
    /// <summary>The column layouts panel of a card index or document window.</summary>
    public class LayoutManagerViewModel : ViewModelBase
    {
    }
}
