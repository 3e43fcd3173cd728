using Sage.PL.Users.Interfaces.Repositories;

namespace Sage.PL.Users.DAL.Repositories
{
    /// <summary>
    /// Operations that permissions are granted for.
    /// </summary>
    public class OperationsRepository : IOperationsRepository
    {
    }
}
