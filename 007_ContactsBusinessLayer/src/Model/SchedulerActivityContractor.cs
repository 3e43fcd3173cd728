/*
 * Links a scheduler activity entry to a contractor id.
 */
namespace Contacts.BusinessLayer.Model
{
    public class SchedulerActivityContractor
    {
        public int Id { get; set; }
		public int ContractorId { get; set; }
	}
}
