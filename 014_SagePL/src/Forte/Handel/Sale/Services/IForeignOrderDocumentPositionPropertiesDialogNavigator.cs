/*
 * Abstracts the position-properties dialog: one call only shows the data, the other runs it
 * modally with edit-permission flags and returns the edited copy through an out parameter.
 */
using Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders;

namespace Sage.PL.Forte.Handel.Sale.Services {
    public interface IForeignOrderDocumentPositionPropertiesDialogNavigator {
        void ShowViewAsync(ForeignOrderDocumentPositionPropertiesDto positionProperties);

        bool? ShowDialog(ForeignOrderDocumentPositionPropertiesDto positionPropertiesIn, bool canChangeAccountingScheme, bool canChangeReservationMode, out ForeignOrderDocumentPositionPropertiesDto positionPropertiesOut);
    }
}
