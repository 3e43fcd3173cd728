/*
 * Flattens an Offer entity into a row for lists grouped by contact. The constructor copies the
 * offer's identity, contact, dates, subject, status, payment and summary totals. The status
 * navigation is reduced to its name, and two display fields are left for the caller to fill.
 */
using Contacts.BusinessLayer.Model;
using System;

namespace Contacts.BusinessLayer.DTOs
{
	public class OfferGroupedByContactDTO
    {
        /// <summary>
        /// Reads offer directly, so a null offer raises NullReferenceException on the first access.
        /// </summary>
        public OfferGroupedByContactDTO(Offer offer)
        {
            this.Id = offer.Id;

            this.OfferNumber = offer.OfferNumber;
            this.OfferNumberFromTemplate = offer.OfferNumberFromTemplate;

            this.ContractorId = offer.ContractorId;
            this.Contact = offer.Contact;

            this.ContactId = offer.ContactId;
            this.OfferDate = offer.OfferDate;
            this.ExpirationDate = offer.ExpirationDate;
            this.Subject = offer.Subject;
            this.OfferStatusId = offer.OfferStatusId;
            // Starts at an empty string so the field is never null. A missing OfferStatus, or one
            // with a null Name, leaves it empty; for example, a status named "Draft" yields
            // "Draft".
            this.OfferStatus = string.Empty;

            if (offer.OfferStatus != null)
            {
                this.OfferStatus = offer.OfferStatus.Name ?? string.Empty;
            }

            this.PaymentType = offer.PaymentType;
            this.PaymentTypeName = offer.PaymentTypeName;
            this.PaymentRegister = offer.PaymentRegister;
            this.PaymentRegisterName = offer.PaymentRegisterName;
            this.Currency = offer.Currency;
            this.SummaryNetPriceBeforeDiscount = offer.SummaryNetPriceBeforeDiscount;
            this.SummaryNetPriceAfterDiscount = offer.SummaryNetPriceAfterDiscount;
            this.SummaryGrossPrice = offer.SummaryGrossPrice;
        }



		public int Id { get; set; }
		public string OfferNumberFromTemplate { get; set; }
		public string OfferNumber { get; set; }
		public int? ContractorId { get; set; }
		public Contact Contact { get; set; }
		public int? ContactId { get; set; }
		public DateTime? OfferDate { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public string Subject { get; set; }
		public int? OfferStatusId { get; set; }
		public string OfferStatus { get; set; }
		public int? PaymentType { get; set; }
		public string PaymentTypeName { get; set; }
		public int? PaymentRegister { get; set; }
		public string PaymentRegisterName { get; set; }
		public string Currency { get; set; }
		public decimal SummaryNetPriceBeforeDiscount { get; set; }
		public decimal SummaryNetPriceAfterDiscount { get; set; }
		public decimal SummaryGrossPrice { get; set; }
		/// <summary>
		/// Neither this nor DepartmentName is set by the constructor, so both stay null until the
		/// caller assigns them after construction.
		/// </summary>
		public string ContactOrContractor { get; set; }
		public string DepartmentName { get; set; }
	}
}
