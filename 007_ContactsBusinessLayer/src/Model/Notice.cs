/*
 * Attaches a text note to a contact by its id.
 */
namespace Contacts.BusinessLayer.Model
{
	public class Notice
	{
		public int ContactId { get; set; }
		public string Text { get; set; }
		public Contact Contact { get; set; }
	}
}
