using Sage.PL.Handel.ApplicationLayer.ViewModels;

namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>The dialog asking how many product sets to split, and the loading message shown while splitting.</summary>
    public interface IProductSetCountViewNavigator
    {
        bool? ShowProductSetCountDialog(ProductSetCountViewModel viewModel);

        void ToggleLoadingMessage(bool show);
    }
}
