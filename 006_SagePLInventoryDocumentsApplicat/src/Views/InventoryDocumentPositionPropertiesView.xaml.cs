using System.Windows;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.Views
{
    /// <summary>
    /// Plain window of the inventory line properties: the deliveries of the line with their
    /// quantities, the accounting scheme and the reservation mode. OK closes it only when the
    /// view model validates.
    /// </summary>
    public partial class InventoryDocumentPositionPropertiesView : Window
    {
        public InventoryDocumentPositionPropertiesView(InventoryDocumentPositionPropertiesMasterViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (((InventoryDocumentPositionPropertiesMasterViewModel)DataContext).Validate())
            {
                DialogResult = true;
            }
        }
    }
}
