namespace Sage.PL.Forte.Handel.ManagedExtensions.Interfaces
{
    /// <summary>
    /// State of the cloud connector, as the native application reports it.
    /// </summary>
    public interface ISageConnectStateProvider
    {
        /// <summary>Company connected in the cloud.</summary>
        string sdCompany { get; }

        /// <summary>User connected in the cloud.</summary>
        string sdUser { get; }

        /// <summary>Raised when the connection, process or document-counter state changes.</summary>
        event SageConnectStateChangedHandler SageConnectStateChanged;
    }
}
