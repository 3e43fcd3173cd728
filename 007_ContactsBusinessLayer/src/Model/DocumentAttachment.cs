namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// A file attached to an offer.
	/// </summary>
	public class DocumentAttachment
	{
		public int Id { get; set; }
	}
}
