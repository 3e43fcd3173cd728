namespace Sage.PL.Handel.Interfaces.Enums
{
    /// <summary>Table ids of the document kinds, as attachments, notes, locks and reservations use them.</summary>
    public enum Tables
    {
        CommercialDocuments = 16,
        InventoryDocuments = 33,
        OrderDocuments = 41
    }
}
