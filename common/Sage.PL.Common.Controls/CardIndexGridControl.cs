using DevExpress.Xpf.Grid;

namespace Sage.PL.Common.Controls
{
    /// <summary>
    /// The grid of a card index.
    /// </summary>
    public class CardIndexGridControl : GridControl
    {
        public int SelectedRowsCount => SelectedItems.Count;

        /// <summary>Reads the rows again.</summary>
        public void Refresh()
        {
            RefreshData();
        }
    }
}
