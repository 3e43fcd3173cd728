// Stand-in for the grid library's look-up editor: a drop-down list editor.
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : LookUpEditBase
    {
        /// <summary>True builds the drop-down columns from the item properties.</summary>
        public bool AutoPopulateColumns { get; set; }
    }
}
