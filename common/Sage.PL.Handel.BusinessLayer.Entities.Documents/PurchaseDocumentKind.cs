namespace Sage.PL.Handel.BusinessLayer.Entities.Documents
{
    /// <summary>
    /// A kind (card-index category) of purchase documents.
    /// </summary>
    public class PurchaseDocumentKind
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string CardName { get; set; }
    }
}
