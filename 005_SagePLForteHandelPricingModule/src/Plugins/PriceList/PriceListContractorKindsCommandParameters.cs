/*
 * Wraps a PriceListMasterView so that contractor-kind commands can reach three things: its
 * "ContractorKindsGrid" GridControl, its PriceListMasterViewModel, and the model's
 * SelectedContractorKinds. Nothing is cached; each getter reads the view again. Any other control
 * leaves View null, so every getter then throws NullReferenceException. A missing grid name or a
 * non-matching DataContext gives null instead.
 */
using DevExpress.Xpf.Grid;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists;
using Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList
{
    public class PriceListContractorKindsCommandParameters
    {
        public PriceListContractorKindsCommandParameters(UserControl view)
        {
            View = view as PriceListMasterView;
        }

        public PriceListMasterView View { get; set; }

        public GridControl GridControl
        {
            get
            {
                return View.FindName("ContractorKindsGrid") as GridControl;
            }
        }

        public PriceListMasterViewModel ViewModel
        {
            get
            {
                return View.DataContext as PriceListMasterViewModel;
            }
        }

        public IEnumerable<PriceListContractorKindViewModel> SelectedItems
        {
            get
            {
                return ViewModel.SelectedContractorKinds;
            }
        }
    }
}
