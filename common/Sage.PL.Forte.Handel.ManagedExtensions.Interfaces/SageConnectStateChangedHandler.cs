namespace Sage.PL.Forte.Handel.ManagedExtensions.Interfaces
{
    /// <summary>
    /// Handles a change of the cloud connector's state; <see cref="ushort.MaxValue"/> in a field
    /// means that field did not change.
    /// </summary>
    public delegate void SageConnectStateChangedHandler(ushort connectionStatus, ushort processStatus, ushort documentCounter);
}
