using System.Windows;
using Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders;

namespace Sage.PL.Forte.Handel.Sale.Views
{
    /// <summary>
    /// Plain window of the foreign-order line properties: the deliveries the line is settled on,
    /// the accounting scheme and the reservation mode. OK closes it only when the view model
    /// validates.
    /// </summary>
    public partial class ForeignOrderDocumentPositionPropertiesView : Window
    {
        public ForeignOrderDocumentPositionPropertiesView(ForeignOrderDocumentPositionPropertiesMasterViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (((ForeignOrderDocumentPositionPropertiesMasterViewModel)DataContext).Validate())
            {
                DialogResult = true;
            }
        }
    }
}
