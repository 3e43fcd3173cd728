using System.Windows;
using System.Windows.Controls;
using Sage.PL.Handel.ApplicationLayer.ViewModels;

namespace Sage.PL.Handel.ViewLayer.Views
{
    /// <summary>The product set dialog: how many sets to split; OK closes the dialog with true.</summary>
    public partial class ProductSetCountView : UserControl
    {
        public ProductSetCountView(ProductSetCountViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = true;
        }
    }
}
