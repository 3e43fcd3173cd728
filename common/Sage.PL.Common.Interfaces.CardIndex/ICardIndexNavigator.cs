namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Navigation of the card index shown by view TView.
    /// </summary>
    public interface ICardIndexNavigator<TView>
    {
    }
}
