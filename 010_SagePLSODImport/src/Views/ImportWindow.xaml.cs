using System.Windows;
using Sage.PL.SODImport.ViewModel;

namespace Sage.PL.SODImport.Views
{
    /// <summary>
    /// The import window: the list of SOD invoices with the document panel, the connection settings and the
    /// document type settings.
    /// </summary>
    public partial class ImportWindow : Window
    {
        public ImportWindow(ImportViewModel importViewModel, SettingsViewModel settingsViewModel, TypeSettingsViewModel typeSettingsViewModel)
        {
            InitializeComponent();
            ImportView.DataContext = importViewModel;
            SettingsView.DataContext = settingsViewModel;
            TypeSettingsView.DataContext = typeSettingsViewModel;
        }
    }
}
