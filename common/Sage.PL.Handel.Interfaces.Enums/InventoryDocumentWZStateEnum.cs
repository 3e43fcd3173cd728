/*
 * Gives internal releases their own Polish state labels, keeping values 0 to 5 equal to the
 * general state enum so a short value casts between them.
 */
using System.ComponentModel;

namespace Sage.PL.Handel.Interfaces.Enums
{
    /// <summary>State of an internal release, by the values of <see cref="InventoryDocumentGeneralStateEnum"/>.</summary>
    public enum InventoryDocumentWZStateEnum : short
    {
        [Description("Nowy")]
        DocumentNew = 0,

        [Description("Rozchód w przygotowaniu")]
        DocumentBeingPrepared = 1,

        [Description("Rozchód w buforze")]
        DocumentBuffered = 2,

        [Description("Rozchód w buforze - zmodyfikowany")]
        DocumentBufferedModified = 3,

        [Description("Rozchód odrzucony")]
        DocumentRejected = 4,

        /// <summary>
        /// Values 6 and 7 have no member here, so casting them gives an unnamed enum value.
        /// </summary>
        [Description("Rozchód wystawiony")]
        DocumentIssued = 5
    }
}
