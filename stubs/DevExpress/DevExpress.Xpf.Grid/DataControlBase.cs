// Stand-in for the grid library's grid: a data grid shown as a plain WPF DataGrid.
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using DevExpress.Xpf.Core.Serialization;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Rows from <see cref="ItemsSource"/>, columns from <see cref="Columns"/>, the current row and the
    /// layout (column visibility, order and width) saved to and restored from a stream.
    /// </summary>
    public class DataControlBase : ContentControl, INotifyPropertyChanged
    {
        /// <summary>The handle of the row for new items.</summary>
        public const int NewItemRowHandle = int.MinValue + 1;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(DataControlBase), new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            nameof(CurrentItem), typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DataControlBase)d).PropertyChanged?.Invoke(d, new PropertyChangedEventArgs(nameof(CurrentItem)))));

        private static readonly DependencyProperty[] LayoutProperties =
        {
            BaseColumn.VisibleProperty, BaseColumn.VisibleIndexProperty, BaseColumn.WidthProperty, BaseColumn.HeaderProperty
        };

        private DataViewBase view;
        private object newItem;

        public DataControlBase()
        {
            DataGrid = new DataGrid { AutoGenerateColumns = false };
            DataGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            DataGrid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(CurrentItem)) { Source = this, Mode = BindingMode.TwoWay });
            DataGrid.InitializingNewItem += (s, e) => { newItem = e.NewItem; (View as TableView)?.RaiseInitNewRow(NewItemRowHandle); };
            DataGrid.CellEditEnding += DataGrid_CellEditEnding;
            DataGrid.RowEditEnding += DataGrid_RowEditEnding;
            DataGrid.SelectionChanged += (s, e) => { if (e.OriginalSource == DataGrid) SelectionChanged?.Invoke(this, e); };
            Columns.CollectionChanged += (s, e) => InvalidateColumns();
            Content = DataGrid;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised when the selected rows (<see cref="SelectedItems"/>) change.</summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>The WPF grid that shows the rows.</summary>
        internal DataGrid DataGrid { get; }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public IList SelectedItems => DataGrid.SelectedItems;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public DataViewBase View
        {
            get => view;
            set
            {
                view = value;
                view.Grid = this;
                // The WPF DataGrid offers its new-item row only at the bottom, so a
                // NewItemRowPosition of Top gives a bottom row here, unlike the library.
                DataGrid.CanUserAddRows = (view as TableView)?.NewItemRowPosition != NewItemRowPosition.None;
            }
        }

        /// <summary>The row of a handle: the new row, or the row at that index.</summary>
        public object GetRow(int rowHandle)
        {
            if (rowHandle == NewItemRowHandle)
            {
                return newItem;
            }
            return rowHandle >= 0 && rowHandle < DataGrid.Items.Count ? DataGrid.Items[rowHandle] : null;
        }

        /// <summary>The columns shown, bands' columns included.</summary>
        protected virtual System.Collections.Generic.IEnumerable<BaseColumn> AllColumns() => Columns;

        /// <summary>Rebuilds the WPF columns from the visible grid columns in their visible order.</summary>
        internal void InvalidateColumns()
        {
            DataGrid.Columns.Clear();
            var shown = AllColumns().OfType<ColumnBase>().Where(c => c.Visible && c.ParentBand?.Visible != false)
                .Select((c, i) => new { Column = c, Order = c.VisibleIndex >= 0 ? c.VisibleIndex : i }).OrderBy(x => x.Order);
            foreach (var item in shown)
            {
                DataGrid.Columns.Add(CreateColumn(item.Column));
            }
        }

        private static DataGridColumn CreateColumn(ColumnBase column)
        {
            var binding = new Binding(column.FieldName) { Mode = column.ReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
            // The library binds cells against the row data, which is why paths start with
            // "RowData.Row.". The WPF DataGrid binds to the row item itself, so that prefix is
            // cut. Other binding kinds, such as MultiBinding, are ignored here, and FieldName is
            // used instead.
            if (column.Binding is Binding given)
            {
                binding = new Binding(given.Path.Path.Replace("RowData.Row.", string.Empty)) { Mode = given.Mode, UpdateSourceTrigger = given.UpdateSourceTrigger };
            }
            // Edit settings other than check settings, such as spin limits, masks or combo box
            // lists, are not applied here; those columns become plain text columns, unlike the
            // library, which builds the matching editor.
            DataGridColumn result;
            if (column.CellTemplate != null)
            {
                result = new DataGridTemplateColumn { CellTemplate = column.CellTemplate };
            }
            else if (column.EditSettings is Editors.Settings.CheckEditSettings)
            {
                result = new DataGridCheckBoxColumn { Binding = binding };
            }
            else
            {
                result = new DataGridTextColumn { Binding = binding };
            }
            result.Header = column.Header;
            result.IsReadOnly = column.ReadOnly;
            if (!double.IsNaN(column.Width))
            {
                result.Width = column.Width;
            }
            result.SetValue(FrameworkElement.TagProperty, column);
            return result;
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit || !(View is TableView tableView))
            {
                return;
            }
            // Value is the editor's raw text or check state, not a value converted to the column's
            // type as the library's editors give. For a template column it is null.
            object value = e.EditingElement is CheckBox check ? check.IsChecked : (e.EditingElement as TextBox)?.Text;
            var row = e.Row.Item;
            int handle = row == newItem ? NewItemRowHandle : DataGrid.Items.IndexOf(row);
            var column = e.Column.GetValue(FrameworkElement.TagProperty) as GridColumn;
            if (!tableView.RaiseCellValueChanging(new CellValueChangedEventArgs(row, handle, column, value)))
            {
                e.Cancel = true;
            }
        }

        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit && View is TableView tableView)
            {
                var row = e.Row.Item;
                int handle = row == newItem ? NewItemRowHandle : DataGrid.Items.IndexOf(row);
                newItem = null;
                tableView.RaiseRowUpdated(row, handle);
            }
        }

        /// <summary>
        /// Writes the visibility, order, width and text header of every named column and band, leaving out
        /// the properties an <see cref="DXSerializer.AllowPropertyEvent"/> handler vetoes.
        /// </summary>
        /// <summary>Filter of the rows, in criteria syntax; the data source applies it.</summary>
        public string FilterString { get; set; }

        public void SelectAll()
        {
            DataGrid.SelectAll();
        }

        /// <summary>Copies the selected rows to the clipboard.</summary>
        public void CopyToClipboard()
        {
            System.Windows.Input.ApplicationCommands.Copy.Execute(null, DataGrid);
        }

        /// <summary>Reads the rows from the items source again.</summary>
        public void RefreshData()
        {
            DataGrid.Items.Refresh();
        }

        /// <summary>
        /// This stub writes its own small XML holding only visibility, order, width and a string
        /// header for each named column or band. The library's layout holds far more, such as
        /// sorting, grouping and filter, in its own format.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var root = new XElement("Layout");
            foreach (var column in AllColumns().Where(c => !string.IsNullOrEmpty(c.Name)))
            {
                var element = new XElement("Column", new XAttribute("Name", column.Name));
                foreach (var property in LayoutProperties.Where(p => IsAllowed(column, p)))
                {
                    var value = column.GetValue(property);
                    if (value is string || value is bool || value is int || value is double)
                    {
                        element.Add(new XAttribute(property.Name, System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
                    }
                }
                root.Add(element);
            }
            root.Save(stream);
        }

        /// <summary>Sets the saved properties back on the columns and bands of the same name.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            stream.Position = 0;
            var columns = AllColumns().Where(c => !string.IsNullOrEmpty(c.Name)).ToDictionary(c => c.Name);
            foreach (var element in XElement.Load(stream).Elements("Column"))
            {
                if (!columns.TryGetValue((string)element.Attribute("Name"), out var column))
                {
                    continue;
                }
                foreach (var property in LayoutProperties)
                {
                    var attribute = element.Attribute(property.Name);
                    if (attribute != null && IsAllowed(column, property))
                    {
                        column.SetCurrentValue(property, System.Convert.ChangeType(attribute.Value, property.PropertyType == typeof(object) ? typeof(string) : property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            InvalidateColumns();
        }

        private bool IsAllowed(BaseColumn column, DependencyProperty property)
        {
            var args = new AllowPropertyEventArgs(property) { Source = column };
            column.RaiseEvent(args);
            if (args.Allow)
            {
                args.Source = this;
                RaiseEvent(args);
            }
            return args.Allow;
        }
    }
}
