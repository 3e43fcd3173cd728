/*
 * Describes a contact for display. Each property is labelled in Polish through DisplayName, so
 * anything that reads the attribute shows that label instead of the property name. The contact's
 * own fields and the contractor's name and NIP sit side by side in one flat type. The address is
 * nested in AdressLocalizableDTO, which the company and contractor DTOs also use.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Sage.PL.Handel.BusinessLayer.DTO.Report;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class ContactLocalizableDTO
    {
        [DisplayName("Nazwa firmy")]
        public string CompanyName { get; set; }

        [DisplayName("Imię")]
        public string FirstName { get; set; }

        [DisplayName("Nazwisko")]
        public string LastName { get; set; }

        [DisplayName("Opiekun")]
        public string Owner { get; set; }

        [DisplayName("Stanowisko")]
        public string Position { get; set; }

        [DisplayName("Kontrahent")]
        public string Contractor { get; set; }

        [DisplayName("NIP")]
        public string Nip { get; set; }

        [DisplayName("Adres")]
        public AdressLocalizableDTO Address { get; set; }

        [DisplayName("Adres WWW")]
        public string WwwAddress { get; set; }

        /// <summary>
        /// Each connection is kept as a separate string in the list rather than joined into one
        /// text.
        /// </summary>
        [DisplayName("Połączenia")]
        public List<string> Connections { get; set; }

        [DisplayName("Notatka")]
        public string Notice { get; set; }

        [DisplayName("Tagi")]
        public string Tags { get; set; }

        [DisplayName("Domyślny numer telefonu")]
        public string DefaultPhoneNumber { get; set; }

        [DisplayName("Domyślny adres e-mail")]
        public string DefaultEmail { get; set; }
    }

    /// <summary>
    /// Holds only four address parts, with no house or flat number. A caller that needs those must
    /// fold them into Street.
    /// </summary>
    public class AdressLocalizableDTO
    {
        [DisplayName("Ulica")]
        public string Street { get; set; }

        [DisplayName("Kod pocztowy")]
        public string PostalCode { get; set; }

        [DisplayName("Miejscowość")]
        public string City { get; set; }

        [DisplayName("Kraj")]
        public string Country { get; set; }
    }
}
