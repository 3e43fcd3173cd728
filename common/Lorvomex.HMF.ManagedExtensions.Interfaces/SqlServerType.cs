namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Kind of SQL Server the open company's database runs on.
    /// </summary>
    public enum SqlServerType
    {
        /// <summary>Any kind; used where the kind is not known.</summary>
        Any = 0
    }
}
