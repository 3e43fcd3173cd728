/*
 * Carries the contractor name and address saved with a document as plain strings.
 * InventoryDocumentDBO holds one as ContractorAddress.
 */
namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>Contractor name and address stored with a document.</summary>
    public class DocumentContractorAddressInfoDBO
    {
        /// <summary>
        /// Every field is a string that may be null, and nothing here checks its format.
        /// </summary>
        public string ContractorName { get; set; }
        public string AddressName { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string Nip { get; set; }
    }
}
