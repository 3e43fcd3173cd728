/*
 * A card index view over a queryable source of own order rows, with all behaviour inherited from
 * SourceCardIndexView.
 */
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Handel.Interfaces.DTO.Orders;

namespace Sage.PL.Orders.ViewLayer.Views.OwnOrders.CardIndex
{
    /// <summary>
    /// The own orders card index ("Zamówienia własne").
    /// </summary>
    public class OwnOrdersCardIndexView : SourceCardIndexView<OwnOrderCardIndexDTO>
    {
        /// <summary>
        /// Only forwards the source and the container to the base constructor.
        /// </summary>
        public OwnOrdersCardIndexView(ICardIndexQueryableSource<OwnOrderCardIndexDTO> source, IUnityContainer container) : base(source, container)
        {
        }
    }
}
