using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Sage.PL.SODImport.ViewModel;

namespace Sage.PL.SODImport.Views
{
    /// <summary>
    /// The list of SOD invoices with its toolbar. Keeps the view model's selection in step with the grid's and
    /// exports the list when the view model asks for it.
    /// </summary>
    public partial class ImportView : UserControl
    {
        private ImportViewModel _viewModel;

        public ImportView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (_viewModel != null)
                    _viewModel.ExportOperationsExecute -= OnExport;
                _viewModel = DataContext as ImportViewModel;
                if (_viewModel != null)
                    _viewModel.ExportOperationsExecute += OnExport;
            };
            // The list is loaded when the view first opens, as the refresh command loads it.
            Loaded += async (s, e) =>
            {
                if (_viewModel != null && _viewModel.SelectedPurchaseInvoiceItems == null)
                    await _viewModel.LoadDocumentsAsync();
            };
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_viewModel?.SelectedPurchaseInvoiceItems == null)
                return;
            foreach (ImportItemViewModel item in e.RemovedItems)
                _viewModel.SelectedPurchaseInvoiceItems.Remove(item);
            foreach (ImportItemViewModel item in e.AddedItems)
                _viewModel.SelectedPurchaseInvoiceItems.Add(item);
        }

        /// <summary>Writes the list to a CSV file that a spreadsheet opens.</summary>
        private void OnExport(object sender, EventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = "Arkusz CSV (*.csv)|*.csv", FileName = "SOD.csv" };
            if (dialog.ShowDialog() != true)
                return;
            var csv = new StringBuilder("Numer;Data wystawienia;Sprzedawca;NIP;Netto;VAT;Brutto;Waluta\r\n");
            foreach (var row in _viewModel.PurchaseInvoiceItems.Select(x => x.SODDocumentShort))
                csv.Append($"{row.number};{row.crtdat:d};{row.seller?.name_1};{row.seller?.nip___};{row.netto_};{row.vat___};{row.amount};{row.cursmb}\r\n");
            File.WriteAllText(dialog.FileName, csv.ToString(), Encoding.UTF8);
        }
    }
}
