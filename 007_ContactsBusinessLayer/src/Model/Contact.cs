namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// A contact person; offers, notices and scheduler activities refer to it by Id.
	/// </summary>
	public class Contact
	{
		public int Id { get; set; }
	}
}
