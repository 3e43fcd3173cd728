namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>The details (form) view model of a card index item.</summary>
    public interface ICardIndexDetailsViewModel
    {
        /// <summary>Id of the item shown; null for a new one.</summary>
        object GetCurrentItemId();
    }
}
