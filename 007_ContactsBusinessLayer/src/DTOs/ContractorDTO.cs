/*
 * Holds the contractor fields used for search: identifiers, address parts, pricing defaults, a
 * negotiable-price flag and active state.
 */
namespace Contacts.BusinessLayer.DTOs
{
    /// <summary>
    /// Dane służące do wyszukiwania kontrahentów
    /// </summary>
    public class ContractorDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EvidenceNumber { get; set; }
        public string Shortcut { get; set; }
        public string Street { get; set; }
        public string FlatNumber { get; set; }
        public string HouseNumber { get; set; }
        public string PostalCode { get; set; }
        public string Town { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// A null here means the contractor has no gross or net preference of its own, unlike the
        /// plain bool flags below.
        /// </summary>
        public bool? IsGrossPrice { get; set; }
        /// <summary>
        /// The default price type is stored as an int id and may be absent.
        /// </summary>
        public int? DefaultPriceType { get; set; }
        public bool CanNegotiatePrice { get; set; }
        public bool Active { get; set; }
        public string PaymentFormId { get; set; }
        public string RegistryId { get; set; }
    }
}
