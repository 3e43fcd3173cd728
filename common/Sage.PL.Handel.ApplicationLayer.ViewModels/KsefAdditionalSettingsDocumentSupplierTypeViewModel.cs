/*
 * Edits the company-wide KSeF setting stored under the key DocumentSupplierType, through the
 * shared settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "DocumentSupplierType".</summary>
    public class KsefAdditionalSettingsDocumentSupplierTypeViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsDocumentSupplierTypeViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "DocumentSupplierType")
        {
        }
    }
}
