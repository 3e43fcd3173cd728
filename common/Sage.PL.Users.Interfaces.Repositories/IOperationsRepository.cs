namespace Sage.PL.Users.Interfaces.Repositories
{
    /// <summary>
    /// Operations that permissions are granted for.
    /// </summary>
    public interface IOperationsRepository
    {
    }
}
