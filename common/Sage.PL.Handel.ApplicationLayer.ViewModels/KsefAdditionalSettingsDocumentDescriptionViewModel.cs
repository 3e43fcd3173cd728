/*
 * Edits the company-wide KSeF setting stored under the key DocumentDescription, through the shared
 * settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "DocumentDescription".</summary>
    public class KsefAdditionalSettingsDocumentDescriptionViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsDocumentDescriptionViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "DocumentDescription")
        {
        }
    }
}
