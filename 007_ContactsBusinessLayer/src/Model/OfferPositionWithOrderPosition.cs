/*
 * Links one offer position to one order position within an offer.
 */
namespace Contacts.BusinessLayer.Model
{
	public class OfferPositionWithOrderPosition
	{
		public int Id { get; set; }
		public int OfferPositionId { get; set; }
		public int OrderPositionId { get; set; }
		public int OfferId { get; set; }
	}
}
