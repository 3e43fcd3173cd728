/*
 * Edits the company-wide KSeF setting stored under the key TaxpayerStatus, through the shared
 * settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "TaxpayerStatus".</summary>
    public class KsefAdditionalSettingsTaxpayerStatusViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsTaxpayerStatusViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "TaxpayerStatus")
        {
        }
    }
}
