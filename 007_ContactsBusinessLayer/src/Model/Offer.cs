/*
 * The offer entity: header data, contact and contractor links, status, payment, currency, totals,
 * department, audit fields, article lines and attachments. Newer documents also carry kind,
 * marker, selling price type, contractor and receiver snapshot and value fields.
 * OfferAndOfferDtoMapHelper fills most of these fields from the document DTO.
 */
using Contacts.BusinessLayer.Model.NewOffer;
using Sage.PL.Handel.Interfaces.DTO;
using System;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.Model
{
	public class Offer : IAuditable
	{
		/// <summary>
		/// Starts as an empty dictionary, so ExtraData is usable on every new offer until a caller
		/// replaces it through the setter.
		/// </summary>
		private Dictionary<string, object> extraData = new Dictionary<string, object>();
		/// <summary>
		/// Pre-creates DeliveryDetails and the Articles list so callers can use them without null
		/// checks. Attachments and OfferContractorAndReceiver are not created here and stay null
		/// until assigned.
		/// </summary>
		public Offer()
		{
			DeliveryDetails = new DeliveryDetails();
			Articles = new List<OfferArticle>();
		}

		public int Id { get; set; }
		public string OfferNumber { get; set; }
		public string OfferNumberFromTemplate { get; set; }
		public int? ContractorId { get; set; }
		public virtual Contact Contact { get; set; }
		public int? ContactId { get; set; }
		public DateTime? OfferDate { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public string Subject { get; set; }
		public bool DeliveryDetailsSameAsContractorData { get; set; }
		public virtual DeliveryDetails DeliveryDetails { get; set; }
		public int? OfferStatusId { get; set; }
		public virtual OfferStatus OfferStatus { get; set; }
		public int? PaymentType { get; set; }
		public string PaymentTypeName { get; set; }
		public int? PaymentRegister { get; set; }
		public string PaymentRegisterName { get; set; }
		public string PriceType { get; set; }
		/// <summary>
		/// The mapping helper fills this from the DTO's IsGross.Value, so it is always a definite
		/// true or false.
		/// </summary>
		public bool IsGrossPrice { get; set; }
		public virtual ICollection<DocumentAttachment> Attachments { get; set; }
		public virtual ICollection<OfferArticle> Articles { get; set; }
		public string NoticeText { get; set; }
		public int? CurrencyId { get; set; }
		public string Currency { get; set; }
		public decimal? CurrencyRate { get; set; }
		public decimal SummaryNetPriceBeforeDiscount { get; set; }
		public decimal SummaryNetPriceAfterDiscount { get; set; }
		public decimal SummaryGrossPrice { get; set; }
		/// <summary>
		/// The mapping helper fills this from the DTO's ValueVat. VatValue below is not set by the
		/// helper.
		/// </summary>
		public decimal ValueVatPLN { get; set; }
		public string Tags { get; set; }
		public int DeprtmentId { get; set; }
		public string ReferenceField { get; set; }
		public string AuditUserName { get; set; }
		public DateTime AuditDate { get; set; }

		/// <summary>
		/// Set by the mapping helper only when it builds a new offer, and left alone when it
		/// updates an existing one.
		/// </summary>
		public int OfferCreatorId { get; set; }

		// Dotyczy nowych dokumentów
		public int KindId { get; set; }
		/// <summary>
		/// Holds the document Tag parsed as a 16-bit number, or 0 when the tag is null.
		/// </summary>
		public Int16 Marker { get; set; }
		public int? SellingPriceTypeId { get; set; }
		/// <summary>
		/// Nullable key paired with the OfferContractorAndReceiver navigation below; an offer may
		/// have no snapshot.
		/// </summary>
		public int? OfferContractorAndReceiverId { get; set; }
		public decimal? AmountToPay { get; set; }
		public decimal GrossValue { get; set; }
		public decimal VatValue { get; set; }
		public decimal NetValue { get; set; }
		public bool ZeroVatRate { get; set; }


		public virtual OfferContractorAndReceiver OfferContractorAndReceiver { get; set; }
		public Dictionary<string, object> ExtraData { get => extraData; set => extraData = value; }
	}
}
