using Sage.PL.Users.Interfaces.Repositories;

namespace Sage.PL.Users.DAL.Repositories
{
    /// <summary>
    /// Permissions of the program's users.
    /// </summary>
    public class PermissionsRepository : IPermissionsRepository
    {
    }
}
