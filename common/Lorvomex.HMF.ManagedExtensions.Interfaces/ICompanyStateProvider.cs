namespace Lorvomex.HMF.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Tells when the native application opens or closes a company.
    /// </summary>
    public interface ICompanyStateProvider
    {
        /// <summary>Raised when a company is opened or closed.</summary>
        event CompanyStateChangedHandler CompanyStateChanged;
    }
}
