/*
 * Holds the priced result for one article line: the start and price-list prices, the discount as
 * an amount and a percent, the values after discount, net, VAT and gross, a below-base-price flag,
 * and the full article info with its units.
 */
using Contacts.BusinessLayer.Common;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.DTOs
{
	public class ArticleSendOutputDTO
	{
		private int? ProductId { get; set; }
		private string ProductName { get; set; }
		private int? ProductType { get; set; }

		public decimal StartPrice { get; set; }
		public decimal PriceListPrice { get; set; }
		/// <summary>
		/// Price and both discount figures are nullable, while the computed values below are plain
		/// decimals that read 0 when unset.
		/// </summary>
		public decimal? Price { get; set; }

		public decimal? DiscountAmount { get; set; }
		public decimal? DiscountPercent { get; set; }

		public decimal ValueAfterDiscount { get; set; }
		public decimal ValueNet { get; set; }
		public decimal ValueVat { get; set; }
		public decimal ValueGross { get; set; }

		public bool IsPriceSmallerThanBasePrice { get; set; }

		public int? VatRateId { get; set; }

		public string UnitOfMeasurement { get; set; }
		public ArticleDTO ArticleInfo { get; set; }

		public List<string> UnitsOfMeasurement { get; set; }
	}
}
