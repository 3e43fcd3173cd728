namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// Type of a scheduler activity; Value is its name as shown.
	/// </summary>
	public class ActivityType
	{
		public int Id { get; set; }
		public string Value { get; set; }
	}
}
