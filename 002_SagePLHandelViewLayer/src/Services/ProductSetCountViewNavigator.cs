/*
 * Shows the product set count dialog on the WPF UI thread. It also drives a shared loading window
 * that is shown while a set is split into its components.
 */
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Controls;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.ViewLayer.Views;
using System.Windows;
using Sage.PL.Handel.Interfaces.DTO;

namespace Sage.PL.Handel.ViewLayer.Services
{
    public class ProductSetCountViewNavigator : IProductSetCountViewNavigator
    {

        private readonly IShellNavigator shellNavigator;

        public ProductSetCountViewNavigator(IShellNavigator shellNavigator)
        {
            this.shellNavigator = shellNavigator;
        }

        public bool? ShowProductSetCountDialog(ProductSetCountViewModel viewModel)
        {
            bool? result = false;

            // When this is called from a worker thread, Dispatcher.Invoke at Send priority creates
            // and shows the view synchronously, so the caller waits until ShowDialog returns and
            // the closure has written result. On the UI thread the same steps run directly.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var resultgIndex = new ProductSetCountView(viewModel);
                    result = shellNavigator.ShowDialog(resultgIndex, "Zestaw towarów", WindowLayoutType.MinWindow);
                }, System.Windows.Threading.DispatcherPriority.Send);
            }
            else
            {
                var resultgIndex = new ProductSetCountView(viewModel);
                result = shellNavigator.ShowDialog(resultgIndex, "Zestaw towarów", WindowLayoutType.MinWindow);
            }
            return result;
        }

        public void ToggleLoadingMessage(bool show)
        {
            // Both branches go through static commands on CommonHostControl with no target
            // element, and only the show call carries message text.
            if (show)
                CommonHostControl.ShowLoadingWindowCommand.Execute($"Trwa rozbijanie zestawu na składowe", null);
            else
                CommonHostControl.HideLoadingWindowCommand.Execute("", null);
        }
    }
}
