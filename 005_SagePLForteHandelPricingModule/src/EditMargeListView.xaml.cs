/*
 * Lets the user set new margin or markup rates, plus a VAT rate, for products picked elsewhere.
 * SetIds passes the ids to the view model, then picks the radio option from the view model's first
 * HmfSettings entry and fills the explanation and count labels. The radio list and the edit-value
 * handler both switch grid columns 2 and 3 so that only one of them is visible, keeping columns 3
 * and 4 at fixed display positions. Picking a VAT rate sets IsDirty, stores the rate id and
 * recalculates every entry in SellingTypesChange. CanClose reads that flag and on Yes calls the
 * view model's Save.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    /// <summary>
    /// Interaction logic for EditMagreListView.xaml
    /// </summary>
    public partial class EditMargeListView : System.Windows.Controls.UserControl, ICustomZoomAreas, IAskBeforeClose
    {
        private EditMargeListViewModel viewModel;

        private IShowMessage showMessageService;

        private ISettingsService settingsService;
        /// <summary>
        /// Explanation shown in lblText. It says the program will compute new prices for the chosen
        /// products from the new rates, save them to the records, and skip product sets.
        /// lstMM_EditValueChanged rewrites this field by swapping words.
        /// </summary>
        public string texts = "\nPo wprowadzeniu nowych stawek\nprogram obliczy nowe ceny dla wybranych\nproduktów oraz zapisze zmiany \ndo kartoteki.\nZestawy zostaną pominięte.";

        public EditMargeListView(EditMargeListViewModel viewModel, IShowMessage showMessageService, ISettingsService settingsService)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            this.settingsService = settingsService;
            this.showMessageService = showMessageService;
            // The VAT combo is filled straight from the view model rather than through a binding.
            combo_VatRate.ItemsSource = viewModel.VatRate;
            DataContext = viewModel;
        }

        /// <summary>
        /// Ustawia id towarów, których ceny będą aktualizowane
        /// </summary>
        /// <param name="productIds"></param>
        public void SetIds(List<int> productIds)
        {
            viewModel.SetIds(productIds);
            // Only the first setting is read. A value of exactly 2.0 selects option 0, the layout
            // that shows column 3 and hides column 2. Any other value, or an empty list, selects
            // option 1, which shows column 2 instead.
            var es = viewModel.HmfSettings.FirstOrDefault();
            if (es != null)
            {
                if (es.Value == 2.0)
                {
                    LstRadio.SelectedIndex = 0;
                }
                else
                {
                    LstRadio.SelectedIndex = 1;
                }
            }
            else
            {
                LstRadio.SelectedIndex = 1;
            }
            lblText.Content = texts;
            lblCount.Content = "Wybrano " + productIds.Count().ToString() + " towarów";
        }

        /// <summary>
        /// Tab is intercepted and focus moves to the next element after the one that currently has
        /// it. The key is marked handled even when nothing has focus, so the check editor never
        /// processes Tab itself.
        /// </summary>
        private void CheckEdit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Tab)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement s;
                s = Keyboard.FocusedElement as UIElement;
                if (s != null)
                {
                    s.MoveFocus(request);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Follows the same rule as the base-price view. Only a dirty view asks; Yes saves and
        /// closes, No closes without saving, and any other result keeps the view open.
        /// </summary>
        public bool CanClose()
        {
            if (viewModel.IsDirty)
            {
                MessageResult result = showMessageService.ShowMessage("Ceny towarów zostały zmienione. Czy zachować zmiany?", "Contoso Lorvomex Handel", PossibleResults.YesNoCancel, MessageType.Warning);

                if (result == MessageResult.Yes)
                {
                    viewModel.Save();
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

        private void lstMM_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Only the exact strings "Marża" and "Narzut" change anything. String.Replace leaves
            // the text as it is when the searched word is absent. Columns are addressed by
            // position, so reordering them in XAML changes which ones are toggled.
            if (e.NewValue.ToString() == "Marża")
            {
                texts = texts.Replace("narzuty", "marże");
                lblText.Content = texts;
                MMGrid.Columns[2].Visible = false;
                MMGrid.Columns[3].Visible = true;
                MMGrid.Columns[3].VisibleIndex = 3;
                MMGrid.Columns[4].VisibleIndex = 4;
            }
            if (e.NewValue.ToString() == "Narzut")
            {
                texts = texts.Replace("marże", "narzuty");
                lblText.Content = texts;
                MMGrid.Columns[2].Visible = true;
                MMGrid.Columns[3].Visible = false;
                MMGrid.Columns[3].VisibleIndex = 3;
                MMGrid.Columns[4].VisibleIndex = 4;
            }
        }

        private void addImageToCell()
        {
        }

        private void MMGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void combo_VatRate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // A null value, for example a cleared combo, is ignored and leaves the dirty flag and
            // the rates untouched.
            if (e.NewValue != null)
            {
                viewModel.IsDirty = true;
                viewModel.VatRateId = Convert.ToInt32(e.NewValue);
                foreach (var item in viewModel.SellingTypesChange)
                {
                    // Each selling type is recalculated with the new VAT rate id. For three
                    // entries, Recalculate runs three times with the same id.
                    item.Recalculate(Convert.ToInt32(e.NewValue));
                }
            }
        }

        private void chk_baza_Selected(object sender, RoutedEventArgs e)
        {
        }

        private void chk_baza_Unselected(object sender, RoutedEventArgs e)
        {
        }

        private void StackPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void ListBoxEdit_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Index 0 gives the same column layout as the "Marża" choice and index 1 the same as
            // "Narzut". Any other index, such as -1 when nothing is selected, leaves the columns
            // as they are.
            if (LstRadio.SelectedIndex == 0)
            {
                MMGrid.Columns[2].Visible = false;
                MMGrid.Columns[3].Visible = true;
                MMGrid.Columns[3].VisibleIndex = 3;
                MMGrid.Columns[4].VisibleIndex = 4;
            }
            if (LstRadio.SelectedIndex == 1)
            {
                MMGrid.Columns[2].Visible = true;
                MMGrid.Columns[3].Visible = false;
                MMGrid.Columns[3].VisibleIndex = 3;
                MMGrid.Columns[4].VisibleIndex = 4;
            }
        }
    }

    public class CellGridType
    {
        /// <summary>
        /// Otrzymany komunikat z konwertera
        /// </summary>
        public string Text
        { get; set; }

        public System.Windows.Media.DrawingImage Icon
        { get; set; }
    }

    public class MargeGridHeader
    {
        public string Text
        { get; set; }
    }
}
