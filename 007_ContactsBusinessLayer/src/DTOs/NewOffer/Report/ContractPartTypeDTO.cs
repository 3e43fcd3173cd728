using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sage.PL.Handel.BusinessLayer.DTO.Report;

namespace Contacts.BusinessLayer.DTOs.NewOffer.Report
{
    /// <summary>
    /// Contact or contractor data for the offer printout. The DisplayName values are the labels
    /// shown on the report.
    /// </summary>
    public class ContactDtoForReport
    {
        #region Fields referencing to common for contact or contract part

        /// <summary>
        /// Gets or sets the company name.
        /// </summary>
        [DisplayName("Nazwa firmy")]
        public string CompanyName { get; set; }

        #endregion

        #region Fields referencing to contact only

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <remarks><c>null</c> for contractor contact part.</remarks>
        [DisplayName("Imię")]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <remarks><c>null</c> for contractor contact part.</remarks>
        [DisplayName("Nazwisko")]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <remarks><c>null</c> for contractor contact part.</remarks>
        [DisplayName("Opiekun")]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <remarks><c>null</c> for contractor contact part.</remarks>
        [DisplayName("Stanowisko")]
        public string Position { get; set; }

        #endregion

        #region Fields referencing to contractor only

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <remarks><c>null</c> for contact part.</remarks>
        [DisplayName("Kontrahent")]
        public string Contractor { get; set; }

        /// <summary>
        /// Gets or sets the nip.
        /// </summary>
        /// <remarks><c>null</c> for contact part.</remarks>
        [DisplayName("NIP")]
        public string Nip { get; set; }

        /// <summary>
        /// Contare part street address.
        /// </summary>
        [DisplayName("Ulica")]
        public string Street { get; set; }

        /// <summary>
        /// Contare part house number.
        /// </summary>
        [DisplayName("Nr domu")]
        public string HouseNumber { get; set; }

        /// <summary>
        /// Contare part flat number.
        /// </summary>
        [DisplayName("Nr mieszkania")]
        public string FlatNumber { get; set; }

        /// <summary>
        /// Contare part postal code.
        /// </summary>
        [DisplayName("Kod pocztowy")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Contare part city.
        /// </summary>
        [DisplayName("Miejscowość")]
        public string City { get; set; }

        /// <summary>
        /// Contare part province.
        /// </summary>
        [DisplayName("Rejon (województwo)")]
        public string Province { get; set; }

        /// <summary>
        /// Contare part country.
        /// </summary>
        [DisplayName("Kraj")]
        public string Country { get; set; }

        /// <summary>
        /// Contare part www address.
        /// </summary>
        [DisplayName("Adres WWW")]
        public string WwwAddress { get; set; }

        /// <summary>
        /// Gets or sets the connections.
        /// </summary>
        [DisplayName("Połączenia")]
        public List<string> Connections { get; set; }

        /// <summary>
        /// Gets or sets the notice.
        /// </summary>
        [DisplayName("Notatka")]
        public string Notice { get; set; }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        [DisplayName("Tagi")]
        public string Tags { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the default phone number.
        /// </summary>
        [DisplayName("Domyślny numer telefonu")]
        public string DefaultPhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the default email.
        /// </summary>
        [DisplayName("Domyślny adres e-mail")]
        public string DefaultEmail { get; set; }
    }

    #region OfferData

    /// <summary>
    /// Offer header fields for the printout, labelled in Polish by DisplayName.
    /// </summary>
    public class OfferDtoForReport
    {
        [DisplayName("Numer oferty")]
        public string OfferNumberFromTemplate { get; set; }
        [DisplayName("Kontakt")]
        public ContactDtoForReport Contact { get; set; }
        [DisplayName("Data oferty")]
        public DateTime? OfferDate { get; set; }
        [DisplayName("Data ważności")]
        public DateTime? ExpirationDate { get; set; }
        [DisplayName("Temat")]
        public string Subject { get; set; }
        [DisplayName("Dane dostawy takie same jak dane kontrahenta")]
        public bool DeliveryDetailsSameAsContractorData { get; set; }
        [DisplayName("Status oferty")]
        public string OfferStatus { get; set; }
        [DisplayName("Typ ceny")]
        public string PriceType { get; set; }
        [DisplayName("Notatka")]
        public string NoticeText { get; set; }
        [DisplayName("Waluta")]
        public string Currency { get; set; }
        [DisplayName("Kurs waluty")]
        public decimal? CurrencyRate { get; set; }
        [DisplayName("Wartość brutto")]
        public decimal SummaryGrossPrice { get; set; }
        [DisplayName("Wartość netto")]
        public decimal SummaryNetPrice { get; set; }
        /// <summary>
        /// Despite the name SummaryVatRate, the label shows that this holds the VAT amount, not a
        /// rate.
        /// </summary>
        [DisplayName("Wartośc VAT")]
        public decimal SummaryVatRate { get; set; }
        [DisplayName("Tagi")]
        public string Tags { get; set; }
        [DisplayName("Kontrahent")]
        public ContractorDtoForReport Contractor { get; set; }
        [DisplayName("Odbiorca")]
        public ContractorDtoForReport Receiver { get; set; }
        [DisplayName("Dział")]
        public string DepartmentName { get; set; }
        [DisplayName("Pole referencyjne")]
        public string ReferenceField { get; set; }

        /// <summary>
        /// Lets a report template show the contact block only when a contact was given.
        /// </summary>
        [DisplayName("Czy kontakt")]
        public bool IsContactSet { get; set; }
        [DisplayName("Płatność")]
        public string PaymentTypeName { get; set; }
        /// <summary>
        /// The amount due written out in words, filled in before the report is printed.
        /// </summary>
        [DisplayName("Do zapłaty słownie")]
        public string AmountToPayInWords { get; set; }
        [DisplayName("Wystawiający")]
        public string OfferCreatorName { get; set; }
    }

    /// <summary>
    /// The root object handed to the report: the offer, the issuing company and the VAT totals
    /// grouped by rate.
    /// </summary>
    public class OfferRootDtoForReport
    {
        [DisplayName("Dane oferty")]
        public OfferDtoForReport OfferDtoForReport { get; set; }
        [DisplayName("Dane firmy")]
        public CompanyDtoForReport CompanyDtoForReport { get; set; }
        [DisplayName("Zgrupowane stawki VAT")]
        public List<VatValuesSummary> VatValuesForSummary { get; set; }
    }
    #endregion
}
