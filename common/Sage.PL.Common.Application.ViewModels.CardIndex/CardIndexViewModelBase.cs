using System.Linq;
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Common.Application.ViewModels.CardIndex
{
    /// <summary>A card index's view model: the rows it shows.</summary>
    public abstract class CardIndexViewModelBase : ViewModelBase
    {
        public abstract IQueryable Items { get; }
    }
}
