using System.Windows.Controls;

namespace Sage.PL.SODImport.Views
{
    /// <summary>The panel of one prepared purchase document (its view model: PurchaseDocumentViewModel).</summary>
    public partial class PurchaseDocumentView : UserControl
    {
        public PurchaseDocumentView()
        {
            InitializeComponent();
        }
    }
}
