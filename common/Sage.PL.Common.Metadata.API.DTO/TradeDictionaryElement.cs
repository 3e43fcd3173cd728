namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>An element of a trade dictionary: also tells its document type and whether it belongs to the VAT register.</summary>
    public class TradeDictionaryElement : DictionaryElement
    {
        public int DocumentTypeId { get; set; }

        public bool IsVatRegister { get; set; }
    }
}
