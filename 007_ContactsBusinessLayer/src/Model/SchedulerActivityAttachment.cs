namespace Contacts.BusinessLayer.Model
{
	/// <summary>
	/// A file attached to a scheduler activity.
	/// </summary>
	public class SchedulerActivityAttachment
	{
		public int Id { get; set; }
	}
}
