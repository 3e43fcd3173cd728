namespace Contacts.BusinessLayer.Entities
{
	/// <summary>
	/// Zmiany zachodzące w ofertach
	/// </summary>
	public class OfferArticleHistory : HistoryData
	{
		/// <summary>
		/// Id oferty z tabeli Offers.
		/// </summary>
		public int OfferId { get; set; }
	}
}
