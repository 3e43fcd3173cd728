/*
 * Opens the foreign-order line properties window over the application's main window, either
 * modeless or as a modal dialog. Each call resolves a fresh master view model from the container,
 * loads it from the DTO and wraps it in the view. The modeless path disposes the view model when
 * the window closes; the dialog path disposes it at the end of its using block, and on OK returns
 * the edits in a copy of the input.
 */
using System.Reflection;
using System.Windows;
using Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders;
using Sage.PL.Forte.Handel.Sale.Views;
using Unity;

namespace Sage.PL.Forte.Handel.Sale.Services {
    /// <summary>
    /// Shows the foreign-order line properties over the shell's main window: a view model from the
    /// container loaded with the line, and on OK the edited line written to a copy of it.
    /// </summary>
    public class ForeignOrderDocumentPositionPropertiesDialogNavigator : IForeignOrderDocumentPositionPropertiesDialogNavigator {
        private readonly IUnityContainer container;

        public ForeignOrderDocumentPositionPropertiesDialogNavigator(IUnityContainer container) {
            this.container = container;
        }

        /// <summary>
        /// Returns right after Show, with both editing flags off; the view model lives until the
        /// window's Closed event disposes it.
        /// </summary>
        public void ShowViewAsync(ForeignOrderDocumentPositionPropertiesDto positionProperties) {
            var viewModel = container.Resolve<ForeignOrderDocumentPositionPropertiesMasterViewModel>();
            viewModel.LoadViewModelDataFromDTO(positionProperties, false, false);
            var view = new ForeignOrderDocumentPositionPropertiesView(viewModel) { Owner = Application.Current?.MainWindow };
            view.Closed += (sender, args) => viewModel.Dispose();
            view.Show();
        }

        public bool? ShowDialog(ForeignOrderDocumentPositionPropertiesDto positionPropertiesIn, bool canChangeAccountingScheme, bool canChangeReservationMode, out ForeignOrderDocumentPositionPropertiesDto positionPropertiesOut) {
            // Stays null unless the dialog ends with OK.
            positionPropertiesOut = null;
            using (var viewModel = container.Resolve<ForeignOrderDocumentPositionPropertiesMasterViewModel>()) {
                viewModel.LoadViewModelDataFromDTO(positionPropertiesIn, canChangeAccountingScheme, canChangeReservationMode);
                var view = new ForeignOrderDocumentPositionPropertiesView(viewModel) { Owner = Application.Current?.MainWindow };
                var result = view.ShowDialog();
                if (result == true) {
                    // MemberwiseClone is protected on object, so it is reached through reflection;
                    // the copy is shallow, so reference-typed members still point to the input's
                    // objects.
                    var copy = (ForeignOrderDocumentPositionPropertiesDto)typeof(object)
                        .GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(positionPropertiesIn, null);
                    viewModel.SaveViewModelDataToDTO(ref copy);
                    positionPropertiesOut = copy;
                }
                // Runs whatever the result, before the using block disposes the view model.
                viewModel.ClosingFrame();
                return result;
            }
        }
    }
}
