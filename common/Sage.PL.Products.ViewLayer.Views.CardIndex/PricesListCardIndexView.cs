/*
 * Price list card index that adds nothing to the generic source card index base; all querying and
 * display come from that base.
 */
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Handel.Interfaces.DTO.PricesList;

namespace Sage.PL.Products.ViewLayer.Views.CardIndex
{
    /// <summary>
    /// The price lists card index ("Cenniki").
    /// </summary>
    public class PricesListCardIndexView : SourceCardIndexView<PricesListCardIndexDTO>
    {
        /// <summary>
        /// Both arguments go straight to the base constructor.
        /// </summary>
        public PricesListCardIndexView(ICardIndexQueryableSource<PricesListCardIndexDTO> source, IUnityContainer container) : base(source, container)
        {
        }
    }
}
