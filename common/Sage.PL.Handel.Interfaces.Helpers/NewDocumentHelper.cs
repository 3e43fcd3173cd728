using System.Linq;
using System.Windows.Input;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Helpers
{
    /// <summary>
    /// Opens the form of a new document from a card index: of the document type a "Nowy" menu
    /// item carries, or of the kind and catalog chosen in the side bars.
    /// </summary>
    public class NewDocumentHelper
    {
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;

        public NewDocumentHelper(IDocumentTypeRepository documentTypeRepository, ICardIndexFormsNavigator cardIndexFormsNavigator)
        {
            this.documentTypeRepository = documentTypeRepository;
            this.cardIndexFormsNavigator = cardIndexFormsNavigator;
        }

        /// <summary>
        /// From a "Nowy" menu item: the item's parameter carries the document type (CurrentItem);
        /// the form opens with "DocumentTypeId" set to it.
        /// </summary>
        public void ShowNewDocumentForm(CardIndexOperationCommandParam parameter, NewDocumentContext context)
        {
            if (context.VerifyAccess != null && !context.VerifyAccess())
                return;
            var args = new OpenEditFormArgs(context.FormName, FormState.New, parameter?.Sources);
            if (parameter?.CurrentItem is DocumentType documentType)
                args["DocumentTypeId"] = documentType.Id;
            cardIndexFormsNavigator.OpenForm(args);
        }

        /// <summary>
        /// From the toolbar or a shortcut: the form opens with the kind and catalog chosen in the
        /// card index's side bars ("KindId", "CatalogId"); the document types are offered by the
        /// "Nowy" menu of the card index.
        /// </summary>
        public void ShowNewDocumentFormElseMenu<TDto, TKind>(object sender, ExecutedRoutedEventArgs e, NewDocumentContext context)
        {
            if (context.VerifyAccess != null && !context.VerifyAccess())
                return;
            var parameter = e.Parameter as CardIndexCommandParam;
            var args = new OpenEditFormArgs(context.FormName, FormState.New, parameter?.Sources);
            var kindId = CardIndexPluginsDataHelper.GetSelectedKindId(parameter, true);
            var catalogId = CardIndexPluginsDataHelper.GetSelectedCatalogId(parameter, true);
            if (kindId.HasValue)
                args["KindId"] = kindId;
            if (catalogId.HasValue)
                args["CatalogId"] = catalogId;
            cardIndexFormsNavigator.OpenForm(args);
        }
    }
}
