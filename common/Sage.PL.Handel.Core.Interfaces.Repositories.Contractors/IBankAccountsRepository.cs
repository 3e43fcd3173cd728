namespace Sage.PL.Handel.Core.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// Contractors' bank accounts. The purchase import takes it in its constructor and calls no member of it.
    /// </summary>
    public interface IBankAccountsRepository
    {
    }
}
