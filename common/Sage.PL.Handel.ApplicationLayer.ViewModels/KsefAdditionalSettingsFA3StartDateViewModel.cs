/*
 * Edits the company-wide KSeF setting stored under the key FA3StartDate, through the shared
 * settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "FA3StartDate".</summary>
    public class KsefAdditionalSettingsFA3StartDateViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsFA3StartDateViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "FA3StartDate")
        {
        }
    }
}
