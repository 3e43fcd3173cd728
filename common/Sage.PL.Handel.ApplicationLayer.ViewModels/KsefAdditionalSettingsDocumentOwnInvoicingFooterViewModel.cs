/*
 * Edits the company-wide KSeF setting stored under the key DocumentOwnInvoicingFooter, through the
 * shared settings page base.
 */
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The KSeF settings page "DocumentOwnInvoicingFooter".</summary>
    public class KsefAdditionalSettingsDocumentOwnInvoicingFooterViewModel : KsefAdditionalSettingsViewModelBase
    {
        /// <summary>
        /// The key serves as both the setting key and the setting name.
        /// </summary>
        public KsefAdditionalSettingsDocumentOwnInvoicingFooterViewModel(ICommonLayoutSettingsService settingsService) : base(settingsService, "DocumentOwnInvoicingFooter")
        {
        }
    }
}
