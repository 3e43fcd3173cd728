/*
 * A card index view over a queryable source of foreign order position rows; the
 * SourceCardIndexView base supplies all of its behaviour.
 */
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Handel.BusinessLayer.DTO;

namespace Sage.PL.Orders.ViewLayer.Views
{
    /// <summary>
    /// The positions of the foreign orders ("Zamówienia obce - pozycje").
    /// </summary>
    public class ForeignOrdersPositionsDocumentsCardIndexView : SourceCardIndexView<ForeignOrderPositionsDocumentListDTO>
    {
        /// <summary>
        /// Hands the source and the container to the base unchanged; this class adds no members.
        /// </summary>
        public ForeignOrdersPositionsDocumentsCardIndexView(ICardIndexQueryableSource<ForeignOrderPositionsDocumentListDTO> source, IUnityContainer container) : base(source, container)
        {
        }
    }
}
