using System.Windows.Controls;

namespace Sage.PL.SODImport.Views
{
    /// <summary>Connection settings of the SOD API (its view model: SettingsViewModel).</summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
