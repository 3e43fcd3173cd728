/*
 * Collects the inputs for pricing one article line: the price type, contractor, date, quantity and
 * unit, gross or net mode, discount, prices, VAT rate, currency and department.
 */
using System;

namespace Contacts.BusinessLayer.DTOs
{
	public class ArticleSendInputDto
	{
		public string PriceType { get; set; }
		public int? ContractorId { get; set; }
		public DateTime? OfferDate { get; set; }

		public int? ArticleId { get; set; }
		public decimal? Quantity { get; set; }

		public string UnitOfMeasurement { get; set; }
		public bool? IsGrossPrice { get; set; }

		public decimal? DiscountPercent { get; set; }
		public decimal? PriceListPrice { get; set; }
		public decimal? Price { get; set; }

		public int? VatRateId { get; set; }
		public string Currency { get; set; }
		public int? CurrencyId { get; set; }
		public decimal? CurrencyRate { get; set; }

		/// <summary>
		/// Unlike the other inputs this is not nullable, so it reads 0 when a caller never sets it.
		/// </summary>
		public int DeprtmentId { get; set; }
	}
}
