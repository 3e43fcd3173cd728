/*
 * Keeps an offer's contractor and receiver snapshot as separate flat fields, each with an optional
 * id, code, name, address parts and NIP.
 */
namespace Contacts.BusinessLayer.Model.NewOffer
{
    /// <summary>
    /// Obiekt zawierający dane kontrahentów
    /// </summary>
    public class OfferContractorAndReceiver
    {
        /// <summary>
        /// The offer mapping helper never sets this Id; the link from Offer is
        /// OfferContractorAndReceiverId.
        /// </summary>
        public int Id { get; set; }
        public int? ContractorId { get; set; }
        /// <summary>
        /// The mapping helper in this document fills every Contractor and Receiver field except the
        /// two Code fields, which keep their earlier values.
        /// </summary>
        public string ContractorCode { get; set; }
        public string ContractorCountrySymbol { get; set; }
        public string ContractorFlatNumber { get; set; }
        public string ContractorHouseNumber { get; set; }
        public string ContractorName { get; set; }
        public string ContractorNIP { get; set; }
        public string ContractorPostalCode { get; set; }
        public string ContractorStreet { get; set; }
        public string ContractorCity { get; set; }
        public string ContractorAddressName { get; set; }
        public int? ReceiverId { get; set; }
        public string ReceiverCode { get; set; }
        public string ReceiverCountrySymbol { get; set; }
        public string ReceiverFlatNumber { get; set; }
        public string ReceiverHouseNumber { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverNIP { get; set; }
        public string ReceiverPostalCode { get; set; }
        public string ReceiverStreet { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverAddressName { get; set; }
    }
}
