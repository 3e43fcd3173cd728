namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Handles a company being opened (hasCompany true) or closed.
    /// </summary>
    public delegate void CompanyStateChangedHandler(bool hasCompany, SqlServerType sqlServerType);
}
