namespace Sage.PL.Handel.BusinessLayer.Entities
{
    /// <summary>What an accounting scheme is defined for.</summary>
    public class AccountingSchemeOwner
    {
        public enum AccountingSchemeOwnerName
        {
            Document,
            SaleDocumentPosition,
            InventoryDocument
        }
    }
}
