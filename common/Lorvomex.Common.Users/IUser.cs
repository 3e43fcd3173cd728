using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// A user of the program.
    /// </summary>
    public interface IUser
    {
        IIdentifier Id { get; }

        string Login { get; }

        UserAuthenticationMode Authentication { get; }
    }
}
