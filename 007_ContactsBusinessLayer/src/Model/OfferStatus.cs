/*
 * An offer status with a name, an initial-status flag and its linked status value.
 */
namespace Contacts.BusinessLayer.Model
{
	public class OfferStatus
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public bool IsInitial { get; set; }
		public int StatusOfferStatusValueId { get; set; }
		public virtual StatusOfferStatusValue StatusOfferStatusValue { get; set; }
	}
}
