/*
 * Passes the settings service and the name "AdditionalInformation" to
 * KsefAdditionalSettingsViewModelBase and adds nothing else to that settings page.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "AdditionalInformation".</summary>
    public class KsefAdditionalSettingsAdditionalInformationViewModel : KsefAdditionalSettingsViewModelBase
    {
        public KsefAdditionalSettingsAdditionalInformationViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "AdditionalInformation")
        {
        }
    }
}
