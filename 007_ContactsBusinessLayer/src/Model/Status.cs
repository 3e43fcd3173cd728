/*
 * Two-state status in which Active is 0, so an unassigned value reads as Active.
 */
namespace Contacts.BusinessLayer.Model
{
    public enum Status
    {
        Active = 0,

        Done = 1,
    }
}
