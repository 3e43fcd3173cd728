/*
 * Property bags for bank and company data. Their DisplayName attributes carry the Polish labels
 * users see instead of the property names. The company address is nested as AdressLocalizableDTO,
 * which is declared next to the contact DTO, so its fields bring their own labels.
 */
using System.ComponentModel;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class BankLocalizableDTO
    {
        [DisplayName("Nazwa")]
        public string Name { get; set; }

        [DisplayName("Numer rachunku")]
        public string AccountNumber { get; set; }

        [DisplayName("SWIFT")]
        public string Swift { get; set; }

        [DisplayName("Waluta")]
        public string Currency { get; set; }
    }

    public class CompanyLocalizableDTO
    {
        [DisplayName("Nazwa")]
        public string Name { get; set; }

        [DisplayName("NIP")]
        public string Nip { get; set; }

        [DisplayName("Adres")]
        public AdressLocalizableDTO Adress { get; set; }
    }
}
