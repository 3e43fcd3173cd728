/*
 * Declares two ways to open an inventory document position's properties: a view taking only the
 * properties, or a dialog returning a nullable result and the edited properties.
 */
using System.Collections.Generic;

using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.Services
{
    public interface IInventoryDocumentPositionPropertiesDialogNavigator
    {
        void ShowViewAsync(InventoryDocumentPositionPropertiesDto positionProperties);

        /// <summary>
        /// Every implementation must assign positionPropertiesOut before returning, as C# requires
        /// for out parameters.
        /// </summary>
        bool? ShowDialog(
            InventoryDocumentPositionPropertiesDto positionPropertiesIn,
            IEnumerable<IAccountingScheme> accountingSchemeSource,
            IEnumerable<Country> ActiveCountriesSource,
            bool canChangeAccountingScheeme,
            bool canChangeReservationMode,
            out InventoryDocumentPositionPropertiesDto positionPropertiesOut);
    }
}
