using System.Windows.Controls;

namespace Sage.PL.SODImport.Views
{
    /// <summary>Mapping of SOD document types to the program's types (its view model: TypeSettingsViewModel).</summary>
    public partial class TypeSettingsView : UserControl
    {
        public TypeSettingsView()
        {
            InitializeComponent();
        }
    }
}
