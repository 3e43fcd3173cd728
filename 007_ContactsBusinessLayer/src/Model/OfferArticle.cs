/*
 * A plain stored record of one offer line: it holds no logic and keeps values as they are set, so
 * nothing here derives net, VAT or gross.
 */
using System;

namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// One line of a stored offer: the product, quantity, prices, discount and VAT values.
	/// </summary>
	public class OfferArticle : IAuditable
	{
		public int Id { get; set; }
		public int OfferId { get; set; }
		public int OrdinalNumber { get; set; }
		/// <summary>
		/// Nullable, so a line can be stored without an article id.
		/// </summary>
		public int? ArticleId { get; set; }
		public string ArticleCode { get; set; }
		public string ProductDescription { get; set; }
		public string UnitOfMeasurement { get; set; }
		public decimal Quantity { get; set; }
		public int? PriceTypeId { get; set; }
		public decimal Price { get; set; }
		public decimal PriceListPrice { get; set; }
		public decimal PriceListPriceInCurrency { get; set; }
		/// <summary>
		/// Both discount fields are nullable, so either one can be left empty on its own.
		/// </summary>
		public decimal? DiscountPercent { get; set; }
		public decimal? DiscountAmount { get; set; }
		public decimal ValueBeforDiscount { get; set; }
		public decimal ValueAfterDiscount { get; set; }
		public decimal ValueNet { get; set; }
		public decimal ValueVAT { get; set; }
		public decimal ValueGross { get; set; }
		public int VatRateId { get; set; }
		public bool ReverseCharge { get; set; }
		public string AuditUserName { get; set; }
		public DateTime AuditDate { get; set; }
	}
}
