/*
 * A named status value that offer statuses point to.
 */
namespace Contacts.BusinessLayer.Model
{
	public class StatusOfferStatusValue
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
