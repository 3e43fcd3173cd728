using System.Windows.Controls;
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Common.Controls.Views
{
    /// <summary>Base of the card index screens: the view model is the data context; the screen's card index control is joined in Initialize.</summary>
    public class CardIndexView : UserControl
    {
        public CardIndexView()
        {
        }

        public CardIndexView(object viewModel)
        {
            DataContext = viewModel;
        }

        /// <summary>The card index control of the screen.</summary>
        public CardIndexControl CardIndex { get; private set; }

        protected IShowMessage ShowMessageService { get; private set; }

        protected void Initialize(CardIndexControl cardIndexControl, IShowMessage showMessageService)
        {
            CardIndex = cardIndexControl;
            ShowMessageService = showMessageService;
        }
    }
}
