/*
 * A card index view over a queryable source of foreign order rows; all of its listing behaviour
 * comes from the SourceCardIndexView base.
 */
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Handel.Interfaces.DTO.Orders;

namespace Sage.PL.Orders.ViewLayer.Views.ForeginOrders.CardIndex
{
    /// <summary>
    /// The foreign orders card index ("Zamówienia obce").
    /// </summary>
    public class ForeignOrdersCardIndexView : SourceCardIndexView<ForeignOrderCardIndexDTO>
    {
        /// <summary>
        /// Passes both arguments straight to the base constructor; the view adds nothing of its
        /// own.
        /// </summary>
        public ForeignOrdersCardIndexView(ICardIndexQueryableSource<ForeignOrderCardIndexDTO> source, IUnityContainer container) : base(source, container)
        {
        }
    }
}
