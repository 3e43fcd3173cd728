using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The product set dialog: how many sets to split into their components.</summary>
    public class ProductSetCountViewModel : ViewModelBase
    {
        public decimal Count { get; set; } = 1;
    }
}
