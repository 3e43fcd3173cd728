/*
 * Code-behind for the dialog that saves a price grid layout under a name. The constructor gives
 * CloseWindow to the view model as its CloseDialog callback, so the view model can end the dialog
 * with a result; Cancel ends it with false.
 */
using System.Windows;
using System.Windows.Controls;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;

namespace Sage.PL.Forte.Handel.Pricing.Module.Views
{
    public partial class SavePriceGridLayoutByNameView : UserControl
    {
        private SavePriceGridLayoutByNameViewModel viewModel;

        public SavePriceGridLayoutByNameView(SavePriceGridLayoutByNameViewModel viewModel)
        {
            InitializeComponent();
            viewModel.CloseDialog = CloseWindow;
            this.viewModel = viewModel;
            this.DataContext = viewModel;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        public void CloseWindow(bool result)
        {
            // Sets DialogResult on the window that hosts this control; in WPF this closes a window
            // opened with ShowDialog.
            Window.GetWindow(this).DialogResult = result;
        }
    }
}
