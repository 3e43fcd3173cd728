using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Common.Application.ViewModels
{
    /// <summary>The drop-down of a form's saved layouts.</summary>
    public class LayoutDropDownViewModel : ViewModelBase
    {
    }
}
