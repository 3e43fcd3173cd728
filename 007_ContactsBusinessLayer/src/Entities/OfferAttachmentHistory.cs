namespace Contacts.BusinessLayer.Entities
{
	/// <summary>
	/// Zmiany zachodzące w załącznikach
	/// </summary>
	public class OfferAttachmentHistory : HistoryData
	{
		/// <summary>
		/// Id oferty z tabeli Offers.
		/// </summary>
		public int OfferId { get; set; }
	}
}
