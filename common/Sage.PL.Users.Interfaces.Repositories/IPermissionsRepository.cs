namespace Sage.PL.Users.Interfaces.Repositories
{
    /// <summary>
    /// Permissions of the program's users.
    /// </summary>
    public interface IPermissionsRepository
    {
    }
}
