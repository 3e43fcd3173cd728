/*
 * Records one field's old and new value as text, under a group.
 */
namespace Contacts.BusinessLayer.DTOs
{
	public class FieldChangeDTO
	{
		public string FieldName { get; set; }
		public string OldValue { get; set; }
		public string NewValue { get; set; }
		public string Group { get; set; }
	}
}
