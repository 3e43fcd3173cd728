using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Handel.Interfaces.Providers
{
    /// <summary>
    /// The trade program's card-index switches, beside the common ones.
    /// </summary>
    public interface IHMFCardIndexFeaturesSwitch : ICardIndexFeaturesSwitch
    {
        /// <summary>Whether the new document forms (and the price-list card index) may be shown.</summary>
        bool NewDocumentFormsAvailable { get; }

        /// <summary>Whether the own-orders function is available.</summary>
        bool IsOwnOrdersFuncAvailable { get; }

        /// <summary>Whether the waybills list is available.</summary>
        bool IsVisibilityWaybills { get; }
    }
}
