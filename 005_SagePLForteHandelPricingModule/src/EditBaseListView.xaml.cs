/*
 * Lets the user enter a new base price and currency for a set of products picked elsewhere. SetIds
 * hands the product ids to the view model and shows how many were picked. Edits to the grid's
 * currency and value cells set the view model's IsDirty flag and store the entered values in its
 * baseCurrencyToSaveToAll and basePriceToSaveToALL fields. CanClose reads that same flag to decide
 * whether to prompt, and on Yes calls the view model's OnSaveEexecuted before letting the view
 * close. The converter and header class at the end serve the XAML.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
using Sage.PL.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    /// <summary>
    /// Zmiana ceny bazowej
    /// </summary>
    public partial class EditBaseListView : UserControl, ICustomZoomAreas, IAskBeforeClose
    {
        public EditBaseListView(EditBaseListViewModel viewModel, IShowMessage showMessageService, ISettingsService settingsService)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            this.showMessageService = showMessageService;
            this.settingsService = settingsService;
            // The flag is cleared before binding, so CanClose prompts only after a grid edit sets
            // it again.
            viewModel.IsDirty = false;
            DataContext = viewModel;
            // Tells the user that typing a % sign in the currency field turns the entry into a
            // percentage change of the base price.
            string text = "Proszę wprowadzić nową cenę bazową. \n Aby dokonać procentowej zmiany ceny bazowej, \n w pole walty należy wpisać znak %.";
                lblText.Content = text;
        }

        private EditBaseListViewModel viewModel;

        private IShowMessage showMessageService;

        private ISettingsService settingsService;

        /// <summary>
        /// Ustawia id towarów, których ceny będą aktualizowane
        /// </summary>
        /// <param name="productIds"></param>
        public void SetIds(List<int> productIds)
        {
            viewModel.SetIds(productIds);
            // For three ids the label reads "Wybrano 3 towarów".
            lblCount.Content = "Wybrano " + productIds.Count().ToString()+" towarów" ;
        }

        private void BasePriceEditValue_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
        }

        private void BasePriceGridView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // The field name is matched with Contains, not equality. Any column whose field name
            // includes "Currency" takes this branch, and a name containing both "Currency" and
            // "Value" runs both branches.
            if (e.Column.FieldName.Contains("Currency"))
            {
                viewModel.IsDirty = true;
                viewModel.baseCurrencyToSaveToAll = e.Value.ToString();
                // PostEditor commits the editor's pending value to the row at once, instead of
                // waiting for focus to leave the cell.
                BasePriceGridView.PostEditor();
            }
            if (e.Column.FieldName.Contains("Value"))
            {
                viewModel.IsDirty = true;
                // Convert.ToDecimal accepts a numeric value or a numeric string. A null cell value
                // converts to 0.
                viewModel.basePriceToSaveToALL = Convert.ToDecimal(e.Value);
      
            }
}

        /// <summary>
        /// Only a dirty view asks. Yes saves the prices and No drops them; both close the view.
        /// Any other result, such as Cancel, keeps the view open.
        /// </summary>
        public bool CanClose()
        {
            if (viewModel.IsDirty)
            {
                MessageResult result = showMessageService.ShowMessage("Ceny towarów zostały zmienione. Czy zachować zmiany?", "Contoso Lorvomex Handel", PossibleResults.YesNoCancel, MessageType.Warning);

                if (result == MessageResult.Yes)
                {
                    // The save call runs before true is returned, so the host closes the view only
                    // after it returns.
                    viewModel.OnSaveEexecuted();
                    return true;
                }
                if (result == MessageResult.No)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
    }

    public class BasePriceGridHeader
    {
        public string Text
        { get; set; }
    }

    /// <summary>
    /// Convert reads the bound SpinEdit and returns a fixed message that the margin cannot exceed
    /// 100%. ConvertBack passes the value through unchanged. ProvideValue returns this same
    /// instance, so the converter can be written inline in XAML as a markup extension.
    /// </summary>
    public class custConverter : System.Windows.Markup.MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var spinEdit = value as SpinEdit;
            var min = spinEdit.MinValue;
            return string.Format("Marża nie może być większa od 100%", min);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
