using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Sage.PL.Common.Controls.Helpers
{
    /// <summary>Releases a closed grid or view: its rows, template and data context.</summary>
    public static class GridCleanupHelper
    {
        public static void OnDispose(Control control)
        {
            if (control is DataControlBase grid)
            {
                grid.ItemsSource = null;
            }
            control.Template = null;
            control.DataContext = null;
        }
    }
}
