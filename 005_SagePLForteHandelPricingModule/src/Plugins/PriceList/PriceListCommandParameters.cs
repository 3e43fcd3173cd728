/*
 * Wraps a view so that price-grid commands can reach three things: its "PricesGrid" GridControl,
 * its EditPriceListViewModel, and that model's selected items. Every getter reads from the view
 * anew on each access. A control that is not an EditPriceListView leaves View null, and every
 * getter then throws NullReferenceException. A DataContext of another type makes SelectedItems
 * throw.
 */
using DevExpress.Xpf.Grid;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListCommandParameters
    {
        public PriceListCommandParameters(UserControl view)
        {
            View = view as EditPriceListView;
        }

        public EditPriceListView View { get; set; }

        public GridControl OfferPositionsGridControl
        {
            get
            {
                return View.FindName("PricesGrid") as GridControl;
            }
        }

        public EditPriceListViewModel ViewModel
        {
            get
            {
                return View.DataContext as EditPriceListViewModel;
            }
        }

        public IEnumerable<ProductPricingInfo> SelectedItems
        {
            get
            {
                return ViewModel.SelectedItems;
            }
        }

    }
}
