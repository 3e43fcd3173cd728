/*
 * Declares two id-and-value tag classes: one for offers, one general.
 */
namespace Contacts.BusinessLayer.Model
{
	public class OfferTag
	{
		public int Id { get; set; }
		public string Value { get; set; }
	}

	public class Tag //NO IAuditable
	{
		public int Id { get; set; }
		public string Value { get; set; }
	}
}
