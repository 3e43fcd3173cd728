using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Navigation of the card index shown by view TView.
    /// </summary>
    public class CardIndexNavigator<TView> : ICardIndexNavigator<TView>
    {
    }
}
