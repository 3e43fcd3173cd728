using System.Collections;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Win32;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Tools.Export;

namespace Sage.PL.Common.Controls.Views
{
    /// <summary>
    /// A card index: its grid of rows, with the commands every card index offers (selection,
    /// clipboard, filter, export).
    /// </summary>
    public class CardIndexControl : UserControl, IExport, ICardIndexGrid
    {
        public CardIndexControl()
        {
            Grid = new CardIndexGridControl();
            Content = Grid;
        }

        public CardIndexGridControl Grid { get; }

        /// <summary>
        /// Joins the control to its screen: shows the view model's rows and takes the side bar
        /// templates into its resources. The other services are the card index's own; the two
        /// optional arguments are not used.
        /// </summary>
        public void Initialize(Sage.PL.Common.Application.ViewModels.CardIndex.CardIndexViewModelBase viewModel,
            Sage.PL.Common.Application.ViewModels.LayoutManagerViewModel layoutManagerViewModel,
            Sage.PL.Common.Interfaces.ISettingsService settingsService, ICardIndexIdentifiersRepository identifiersRepository,
            Sage.PL.Common.Interfaces.ICommonLayoutSettingsService layoutSettingsService, Sage.PL.App.Interfaces.IShellNavigator shellNavigator,
            System.Windows.ResourceDictionary sideBarTemplates, Sage.PL.Common.Interfaces.IShowMessage showMessageService,
            Sage.PL.Common.Interfaces.UserSettings.IUserSettingsService userSettingsService, object sideBarProvider,
            ISearchColumnFilter searchColumnFilter, object menuOperationsProvider)
        {
            Resources.MergedDictionaries.Add(sideBarTemplates);
            Grid.ItemsSource = viewModel.Items;
        }

        public int SelectedRowsCount => Grid.SelectedItems.Count;

        /// <summary>Shows only the rows passing the filter (criteria syntax, e.g. "[Super] IN (1,2)").</summary>
        public void SetActiveFilter(string filter)
        {
            Grid.FilterString = filter;
            ActiveFilterChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>Raised when SetActiveFilter sets another filter.</summary>
        public event System.EventHandler ActiveFilterChanged;

        public void SelectAll()
        {
            Grid.SelectAll();
        }

        /// <summary>Selects the rows not selected and unselects the others.</summary>
        public void ReverseSelection()
        {
            var selected = Grid.SelectedItems.Cast<object>().ToList();
            Grid.SelectAll();
            foreach (var row in selected)
                Grid.SelectedItems.Remove(row);
        }

        public void CopyToClipboard()
        {
            Grid.CopyToClipboard();
        }

        /// <summary>"? IN (ids)": the ids of the selected rows, or with selectedOnly false of all rows shown.</summary>
        public string GetActiveSqlFilter(bool selectedOnly)
        {
            var rows = selectedOnly ? Grid.SelectedItems : Grid.ItemsSource as IEnumerable ?? new object[0];
            var ids = rows.Cast<object>().Select(r => r.GetType().GetProperty("Id")?.GetValue(r)).Where(id => id != null);
            return "? IN (" + string.Join(",", ids) + ")";
        }

        public void ExportGridDataToExcel()
        {
            var dialog = new SaveFileDialog { Filter = "Dokument programu Excel|*.xls", FileName = "Eksport.xls" };
            if (dialog.ShowDialog() != true)
                return;
            var columns = Grid.Columns.Where(c => c.Visible).ToList();
            GridDataExporter.Export(Grid.ItemsSource as IEnumerable ?? new object[0],
                columns.Select(c => c.FieldName).ToArray(), columns.Select(c => System.Convert.ToString(c.Header)).ToArray(),
                dialog.FileName);
        }
    }
}
