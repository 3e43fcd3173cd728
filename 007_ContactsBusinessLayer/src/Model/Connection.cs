/*
 * Stores one contact channel value with a comment, a default flag and its connection type.
 */
namespace Contacts.BusinessLayer.Model
{
	public class Connection //NO IAuditable
	{
		public int Id { get; set; }
		public string Content { get; set; }
		public string Comment { get; set; }
		public bool IsDefault{ get; set; }
		public ConnectionType ConnectionType { get; set; }
	}
}
