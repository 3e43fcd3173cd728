/*
 * A plain settable implementation of IContractorAddressDataDTO. InventoryDocumentDTO creates an
 * empty one by default, so ContractorAddressData is not null on a new document.
 */
namespace Sage.PL.Handel.Interfaces.DTO.Contractors
{
    /// <summary>Name and address of the contractor as written on a document.</summary>
    public class ContractorAddressDataDTO : IContractorAddressDataDTO
    {
        public string Name { get; set; }
        public string AddressName { get; set; }
        public string Street { get; set; }
        public string HouseNumber { get; set; }
        public string FlatNumber { get; set; }
        /// <summary>
        /// Every field is a string that starts out as null.
        /// </summary>
        public string NIP { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string CountrySymbol { get; set; }
    }
}
