/*
 * Stores one offer number template string by id.
 */
namespace Contacts.BusinessLayer.Model
{
	public class OfferNumberTemplate
	{
		public int Id { get; set; }
		public string Template { get; set; }
	}
}
