using System.Collections.Generic;

namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>The users of the company database.</summary>
    public interface IUsersService
    {
        IList<LoggedUser> GetAllUsers();
    }
}
