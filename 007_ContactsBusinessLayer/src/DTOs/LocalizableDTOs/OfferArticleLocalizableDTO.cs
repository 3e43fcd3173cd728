/*
 * One offer line as shown to users, with each property labelled in Polish by DisplayName. Amounts
 * are decimal. The two discount fields and the planned completion date are nullable, so a line can
 * carry none of them. Every other amount is non-nullable and reads 0 when it was never filled.
 */
using System;
using System.ComponentModel;
using Sage.PL.Handel.BusinessLayer.DTO.Report;

namespace Contacts.BusinessLayer.DTOs.LocalizableDTOs
{
    public class OfferArticleLocalizableDTO
    {
        [DisplayName("Numer porządkowy")]
        public int OrdinalNumber { get; set; }

        [DisplayName("Towar")]
        public string ArticleCode { get; set; }

        [DisplayName("Nazwa towaru")]
        public string NonCatalogArticleName { get; set; }

        [DisplayName("Typ ceny")]
        public string PriceType { get; set; }

        [DisplayName("Cennik")]
        public decimal PriceListPrice { get; set; }

        [DisplayName("Cena")]
        public decimal Price { get; set; }

        [DisplayName("Ilość")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Null means no percentage discount was given, which is not the same as an explicit 0.
        /// </summary>
        [DisplayName("Rabat %")]
        public decimal? DiscountPercent { get; set; }

        [DisplayName("Wartość przed rabatem")]
        public decimal ValueBeforDiscount { get; set; }

        /// <summary>
        /// Nullable like DiscountPercent, so a line can show a percentage discount, an amount
        /// discount, both or neither.
        /// </summary>
        [DisplayName("Rabat kwotowy")]
        public decimal? DiscountAmount { get; set; }
        
        [DisplayName("Jednostka miary")]
        public string UnitOfMeasurement { get; set; }
        
        [DisplayName("Wartość po rabacie")]
        public decimal ValueAfterDiscount { get; set; }

        [DisplayName("Wartość brutto")]
        public decimal ValueGross { get; set; }

        [DisplayName("Planowany termin realizacji")]
        public DateTime? PlannedCompletionDate { get; set; }

        [DisplayName("Wartość VAT")]
        public decimal ValueVAT { get; set; }

        [DisplayName("Wartość netto")]
        public decimal ValueNet { get; set; }

        /// <summary>
        /// The rate is kept as a string rather than a number, so its display format depends
        /// entirely on whoever fills it.
        /// </summary>
        [DisplayName("Stawka VAT %")]
        public string VatRate { get; set; }

        [DisplayName("Ilość na zamówieniach")]
        public decimal QuantityCompleted { get; set; }
    }
}
