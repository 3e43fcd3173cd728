/*
 * Labelled display shapes for a contractor and for delivery details, using DisplayName attributes
 * the same way the other localizable DTOs do.
 */
using Sage.PL.Handel.BusinessLayer.DTO.Report;
using System.ComponentModel;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class ContractorLocalizableDTO
    {
        [DisplayName("Nazwa")]
        public string Name { get; set; }

        /// <summary>
        /// Named EvidenceNumber but labelled NIP, so it shows under the same label as Nip on the
        /// company and contact DTOs.
        /// </summary>
        [DisplayName("NIP")]
        public string EvidenceNumber { get; set; }

        [DisplayName("Skrót")]
        public string Shortcut { get; set; }

        [DisplayName("Adres")]
        public AdressLocalizableDTO Adress { get; set; }
    }

    /// <summary>
    /// Keeps the delivery address flat, with the city named Town, instead of nesting
    /// AdressLocalizableDTO.
    /// </summary>
    public class DeliveryDetailsLocalizableDTO
    {
        [DisplayName("Nazwa firmy")]
        public string Name { get; set; }

        [DisplayName("Ulica")]
        public string Street { get; set; }

        [DisplayName("Kod pocztowy")]
        public string PostalCode { get; set; }

        [DisplayName("Miejscowość")]
        public string Town { get; set; }

        [DisplayName("Kraj")]
        public string Country { get; set; }
    }
}
