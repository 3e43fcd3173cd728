/*
 * Lists a department with a flag for the current user's default.
 */
namespace Contacts.BusinessLayer.DTOs
{
    public class DepartmentDTO
    {
        public int Id { get; set; }
        public string DeprtmentName { get; set; }
        public bool IsDefualtForCurrentUser { get; set; }
    }
}
