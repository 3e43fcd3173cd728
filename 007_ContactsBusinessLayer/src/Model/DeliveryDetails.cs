/*
 * Holds a delivery address: name, street parts, postal code, town, country, NIP and an optional
 * receiver id and code.
 */
namespace Contacts.BusinessLayer.Model
{
	public class DeliveryDetails
	{

		public string Name { get; set; }
		public string Street { get; set; }
		public string StreeNumber { get; set; }
		public string PostalCode { get; set; }
		public string HouseNumber { get; set; }
		public string Town { get; set; }
		public string Country { get; set; }
		public string AddressName { get; set; }
		public string NIP { get; set; }
		/// <summary>
		/// Nullable, so delivery details can exist without a linked receiver.
		/// </summary>
		public int? ReceiverId { get; set; }
		public string Code { get; set; }

	}
}
