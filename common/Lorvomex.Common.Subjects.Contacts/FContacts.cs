using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.Contacts
{
    /// <summary>
    /// Contacts; a new one is stored with the contractor that holds it.
    /// </summary>
    public static class FContacts
    {
        public static IResult NewContact(out IContact contact)
        {
            contact = new CContact();
            return CResult.Ok("NewContact");
        }

        public static IResult NewTeleITContact(out ITeleITContact contact)
        {
            contact = new CTeleITContact();
            return CResult.Ok("NewTeleITContact");
        }
    }
}
