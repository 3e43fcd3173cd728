/*
 * Wraps a PriceListMasterView so that product-kind commands can reach three things: its
 * "ProductKindsPricesGrid" GridControl, its PriceListMasterViewModel, and the model's
 * SelectedProductKinds. Nothing is cached; each getter reads the view again. A control of any
 * other type leaves View null, so every getter throws NullReferenceException. A missing grid name
 * or a non-matching DataContext gives null instead.
 */
using DevExpress.Xpf.Grid;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists;
using Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListProductKindsCommandParameters
    {
        public PriceListProductKindsCommandParameters(UserControl view)
        {
            View = view as PriceListMasterView;
        }

        public PriceListMasterView View { get; set; }

        public GridControl GridControl
        {
            get
            {
                return View.FindName("ProductKindsPricesGrid") as GridControl;
            }
        }

        public PriceListMasterViewModel ViewModel
        {
            get
            {
                return View.DataContext as PriceListMasterViewModel;
            }
        }

        public IEnumerable<ProductKindPricesInfoViewModel> SelectedItems
        {
            get
            {
                return ViewModel.SelectedProductKinds;
            }
        }
    }
}
