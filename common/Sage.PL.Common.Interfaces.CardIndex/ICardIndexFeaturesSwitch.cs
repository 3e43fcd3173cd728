namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Switches of the card-index features that the program's settings turn on or off.
    /// </summary>
    public interface ICardIndexFeaturesSwitch
    {
        /// <summary>Whether the new card-index forms may be shown.</summary>
        bool NewFormsCardIndexAvailable { get; }

        /// <summary>Whether the lists read the alternative views (the ones without the GUK column).</summary>
        bool UseAlternativeView { get; }
    }
}
