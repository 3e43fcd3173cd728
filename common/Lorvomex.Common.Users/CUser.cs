using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A user read from the users table.
    /// </summary>
    public class CUser : IUser
    {
        public IIdentifier Id { get; set; }

        public string Login { get; set; }

        public UserAuthenticationMode Authentication { get; set; }

        public bool HasPassword { get; set; }
    }
}
