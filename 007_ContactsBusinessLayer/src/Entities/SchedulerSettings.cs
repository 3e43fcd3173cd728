namespace Contacts.BusinessLayer.Entities
{
	public class SchedulerSettings
	{
		/// <summary>
		/// Settings are stored per global user. The text is kept as given.
		/// </summary>
		public int UserId { get; set; } // GLOBAL USER
		public string Settings { get; set; }
	}
}
