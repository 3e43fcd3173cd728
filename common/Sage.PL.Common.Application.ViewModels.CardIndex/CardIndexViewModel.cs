/*
 * Base for card-index view models over a typed queryable source given at construction. Items
 * exposes that source's query untyped, for code that reads it without knowing TDto.
 */
using System.Linq;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Application.ViewModels.CardIndex
{
    /// <summary>A card index's view model over its queryable source.</summary>
    public abstract class CardIndexViewModel<TDto> : CardIndexViewModelBase
    {
        protected CardIndexViewModel(ICardIndexQueryableSource<TDto> source)
        {
            Source = source;
        }

        public ICardIndexQueryableSource<TDto> Source { get; }

        public override IQueryable Items => Source.Query;
    }
}
