/*
 * Gives internal receipts their own Polish state labels, keeping values 0 to 5 equal to the
 * general state enum so a short value casts between them.
 */
using System.ComponentModel;

namespace Sage.PL.Handel.Interfaces.Enums
{
    /// <summary>State of an internal receipt, by the values of <see cref="InventoryDocumentGeneralStateEnum"/>.</summary>
    public enum InventoryDocumentPZStateEnum : short
    {
        [Description("Nowy")]
        DocumentNew = 0,

        [Description("Przyjęcie w przygotowaniu")]
        DocumentBeingPrepared = 1,

        [Description("Przyjęcie w buforze")]
        DocumentBuffered = 2,

        [Description("Przyjęcie w buforze - zmodyfikowane")]
        DocumentBufferedModified = 3,

        [Description("Przyjęcie odrzucone")]
        DocumentRejected = 4,

        /// <summary>
        /// Values 6 and 7 have no member here, so casting them gives an unnamed enum value.
        /// </summary>
        [Description("Przyjęcie wystawione")]
        DocumentIssued = 5
    }
}
