/*
 * Declares a card index view over own-order position rows; all its behaviour comes from
 * SourceCardIndexView, and it adds nothing but a constructor.
 */
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;
using Unity;
using Sage.PL.Handel.BusinessLayer.DTO;

namespace Sage.PL.Orders.ViewLayer.Views
{
    /// <summary>
    /// The positions of the own orders ("Zamówienia własne - pozycje").
    /// </summary>
    public class OwnOrdersPositionsDocumentsCardIndexView : SourceCardIndexView<OwnOrderPositionsDocumentListDTO>
    {
        /// <summary>
        /// The row source and the Unity container pass straight to the base constructor, and
        /// nothing else is set up here.
        /// </summary>
        public OwnOrdersPositionsDocumentsCardIndexView(ICardIndexQueryableSource<OwnOrderPositionsDocumentListDTO> source, IUnityContainer container) : base(source, container)
        {
        }
    }
}
