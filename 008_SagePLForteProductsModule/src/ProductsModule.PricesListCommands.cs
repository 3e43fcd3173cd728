/*
 * Handles the two prices-list card index commands: viewing opens the selected prices list through
 * hmfNavigator, while creating a new one is always enabled and goes straight to
 * hmfNavigator.NewPricesList.
 */
using System.Windows.Input;
using Microsoft.Practices.Prism.Modularity;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Forte.Products.Module
{
    public partial class ProductsModule : IModule, IPostInitializableModule
    {
        #region ViewPricesListCardIndex

        private void CanExecuteViewPricesList(object sender, CanExecuteRoutedEventArgs e)
        {
            // Accepts either a card index parameter or a plain int id, each enabled only when
            // above zero. Any other parameter leaves CanExecute at its default false, so the
            // command stays disabled.
            if (e.Parameter is CardIndexCommandParam)
            {
                var parameter = e.Parameter as CardIndexCommandParam;
                e.CanExecute = parameter.CurrentItemId > 0;
            }
            else if (e.Parameter is int)
            {
                e.CanExecute = (int) e.Parameter > 0;
            }
        }

        private void ViewPricesListExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter as CardIndexCommandParam;
            // Only a card index parameter opens anything; a plain int that enabled the command
            // does nothing here, because the as cast yields null.
            if (parameter != null)
            {
                var viewArgs = new OpenEditFormArgs("Cennik", FormState.View, parameter.Sources);
                hmfNavigator.OpenPricesList(viewArgs.ItemId, false);
            }
        }
        #endregion

        #region NewPricesListCardIndex
        private void CanExecuteNewPricesList(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void NewPricesListExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            hmfNavigator.NewPricesList();
        }
        #endregion
    }
}
