/*
 * Code-behind for the price list view options dialog. The close button ends the dialog through
 * CloseBehavior.DialogResult. The save-layout button hands this view to the SavePriceGridLayout
 * callback, which the owner must assign before that button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Styles.Generic.Behaviors;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    public partial class EditPriceListViewOptionsView : UserControl, ICustomZoomAreas
    {
        public EditPriceListViewOptionsView()
        {
            InitializeComponent();
        }
        public Action<EditPriceListViewOptionsView> SavePriceGridLayout;

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog();
        }

        private void SavePriceGridLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            SavePriceGridLayout(this);
        }

        public void CloseDialog()
        {
            CloseBehavior.DialogResult = true;
        }
    }
}
