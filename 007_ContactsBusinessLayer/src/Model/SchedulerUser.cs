/*
 * A scheduler user with a name and a hidden flag.
 */
namespace Contacts.BusinessLayer.Model
{
    public class SchedulerUser
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public bool Hidden { get; set; }
    }
}
