// Stand-in for the grid library's grid: a column bound to a row field.
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public class ColumnBase : BaseColumn
    {
        /// <summary>The row property shown, when no <see cref="Binding"/> is given.</summary>
        public string FieldName { get; set; }

        /// <summary>Template of the value shown in a group row of this column.</summary>
        public DataTemplate GroupValueTemplate { get; set; }

        /// <summary>Whether the user may sort by this column; Default leaves it to the grid.</summary>
        public DevExpress.Utils.DefaultBoolean AllowSorting { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

        /// <summary>The binding to the row; paths start with "RowData.Row.".</summary>
        public BindingBase Binding { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public bool ReadOnly { get; set; }
    }
}
