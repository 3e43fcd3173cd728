/*
 * Flat, display-oriented view of an offer whose DisplayName attributes carry Polish labels for
 * each property. Contact, delivery, contractor, company and payment details nest other localizable
 * DTOs, while status, price settings and currency are plain text.
 */
using System;
using System.ComponentModel;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class OfferLocalizableDTO
    {
        [DisplayName("Numer oferty")]
        public string OfferNumberFromTemplate { get; set; }

        /// <summary>
        /// Nested objects such as Contact, DeliveryDetails, Contractor, Company and Payment are not
        /// created by this class, so they stay null unless assigned.
        /// </summary>
        [DisplayName("Kontakt")]
        public ContactLocalizableDTO Contact { get; set; }

        /// <summary>
        /// Both dates are nullable, so an offer may have no date or no expiry set.
        /// </summary>
        [DisplayName("Data oferty")]
        public DateTime? OfferDate { get; set; }

        [DisplayName("Data ważności")]
        public DateTime? ExpirationDate { get; set; }

        [DisplayName("Temat")]
        public string Subject { get; set; }

        [DisplayName("Dane dostawy takie same jak dane kontrahenta")]
        public bool DeliveryDetailsSameAsContractorData { get; set; }

        [DisplayName("Dane dostawy")]
        public DeliveryDetailsLocalizableDTO DeliveryDetails { get; set; }

        /// <summary>
        /// Status, price type, base price and currency are held as display text rather than as ids
        /// or enums.
        /// </summary>
        [DisplayName("Status oferty")]
        public string OfferStatus { get; set; }

        [DisplayName("Typ ceny")]
        public string PriceType { get; set; }

        [DisplayName("Podstawa ceny liczona od")]
        public string BasePrice { get; set; }

        [DisplayName("Notatka")]
        public string NoticeText { get; set; }

        [DisplayName("Waluta")]
        public string Currency { get; set; }

        [DisplayName("Kurs waluty")]
        public decimal? CurrencyRate { get; set; }

        /// <summary>
        /// The summary amounts are non-nullable and read as zero when never assigned.
        /// </summary>
        [DisplayName("Wartość brutto")]
        public decimal SummaryGrossPrice { get; set; }

        [DisplayName("Wartość netto")]
        public decimal SummaryNetPrice { get; set; }

        [DisplayName("Wartośc VAT")]
        public decimal SummaryVatRate { get; set; }

        [DisplayName("Tagi")]
        public string Tags { get; set; }

        [DisplayName("Kontrahent")]
        public ContractorLocalizableDTO Contractor { get; set; }

        [DisplayName("Dział")]
        public string DepartmentName { get; set; }

        [DisplayName("Pole referencyjne")]
        public string ReferenceField { get; set; }

        [DisplayName("Użytkownik tworzący")]
        public string User { get; set; }

        [DisplayName("Firma")]
        public CompanyLocalizableDTO Company { get; set; }

        [DisplayName("Płatność")]
        public PaymentLocalizableDTO Payment { get; set; }

        /// <summary>
        /// Both flags start false and are set independently of whether Contractor or Contact
        /// actually holds a value.
        /// </summary>
        [DisplayName("Czy kontrahent")]
        public bool IsContractorSet { get; set; } = false;

        [DisplayName("Czy kontakt")]
        public bool IsContactSet { get; set; } = false;
    }
}
