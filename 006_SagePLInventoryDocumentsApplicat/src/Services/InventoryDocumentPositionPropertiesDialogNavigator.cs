/*
 * Opens the inventory line properties window with a fresh view model from the container each time.
 * ShowViewAsync opens it without blocking and leaves the view model alive until the window closes.
 * ShowDialog waits for the window to close and, only on OK, writes the edits into a shallow copy
 * of the DTO that was passed in. In both cases the shell's main window, when there is one, owns
 * the window.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;
using Sage.PL.InventoryDocuments.ApplicationLayer.Views;
using Unity;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.Services
{
    /// <summary>
    /// Shows the inventory line properties over the shell's main window: a view model from the
    /// container loaded with the line, and on OK the edited line written to a copy of it.
    /// </summary>
    public class InventoryDocumentPositionPropertiesDialogNavigator : IInventoryDocumentPositionPropertiesDialogNavigator
    {
        private readonly IUnityContainer container;

        public InventoryDocumentPositionPropertiesDialogNavigator(IUnityContainer container)
        {
            this.container = container;
        }

        public void ShowViewAsync(InventoryDocumentPositionPropertiesDto positionProperties)
        {
            var viewModel = container.Resolve<InventoryDocumentPositionPropertiesMasterViewModel>();
            // Passes false for both flags that ShowDialog otherwise takes from its caller, so
            // neither the accounting scheme nor the reservation mode can be changed in this
            // window.
            viewModel.LoadViewModelDataFromDTO(positionProperties, false, false);
            var view = new InventoryDocumentPositionPropertiesView(viewModel) { Owner = Application.Current?.MainWindow };
            // Show returns at once and the window outlives this call, so the view model is
            // disposed when the window closes instead of in a using block.
            view.Closed += (sender, args) => viewModel.Dispose();
            view.Show();
        }

        public bool? ShowDialog(
            InventoryDocumentPositionPropertiesDto positionPropertiesIn,
            IEnumerable<IAccountingScheme> accountingSchemeSource,
            IEnumerable<Country> ActiveCountriesSource,
            bool canChangeAccountingScheeme,
            bool canChangeReservationMode,
            out InventoryDocumentPositionPropertiesDto positionPropertiesOut)
        {
            // Stays null unless the window closes with OK.
            positionPropertiesOut = null;
            using (var viewModel = container.Resolve<InventoryDocumentPositionPropertiesMasterViewModel>())
            {
                viewModel.LoadViewModelDataFromDTO(positionPropertiesIn, canChangeAccountingScheeme, canChangeReservationMode);
                var view = new InventoryDocumentPositionPropertiesView(viewModel) { Owner = Application.Current?.MainWindow };
                // The result can be true, false or null; only true produces an output DTO.
                var result = view.ShowDialog();
                if (result == true)
                {
                    // object.MemberwiseClone is protected, so it is reached through reflection. It
                    // gives a shallow copy: reference members stay shared with
                    // positionPropertiesIn, while the caller's own object keeps its top-level
                    // values.
                    var copy = (InventoryDocumentPositionPropertiesDto)typeof(object)
                        .GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(positionPropertiesIn, null);
                    viewModel.SaveViewModelDataToDTO(ref copy);
                    positionPropertiesOut = copy;
                }
                // Runs after OK and after cancel alike, before the using block disposes the view
                // model.
                viewModel.ClosingFrame();
                return result;
            }
        }
    }
}
