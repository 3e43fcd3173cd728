/*
 * Edits the company-wide KSeF setting stored under the key SellerBuyerGlnEori, through the shared
 * settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "SellerBuyerGlnEori".</summary>
    public class KsefAdditionalSettingsSellerBuyerGlnEoriViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsSellerBuyerGlnEoriViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "SellerBuyerGlnEori")
        {
        }
    }
}
