/*
 * Lists the states an inventory document passes through, each with a Polish display label in its
 * Description attribute. Values 0 to 5 match the PZ and WZ state enums.
 */
using System.ComponentModel;

namespace Sage.PL.Handel.Interfaces.Enums
{
    /// <summary>State of an inventory document.</summary>
    public enum InventoryDocumentGeneralStateEnum : short
    {
        [Description("Nowy")]
        DocumentNew = 0,

        [Description("W przygotowaniu")]
        DocumentBeingPrepared = 1,

        [Description("W buforze")]
        DocumentBuffered = 2,

        [Description("W buforze - zmodyfikowany")]
        DocumentBufferedModified = 3,

        [Description("Odrzucony")]
        DocumentRejected = 4,

        [Description("Wystawiony")]
        DocumentIssued = 5,

        [Description("Anulowany")]
        DocumentCanceled = 6,

        /// <summary>
        /// Value 7 has no counterpart in the receipt or release enums.
        /// </summary>
        [Description("Import z HM")]
        HMImport = 7
    }
}
