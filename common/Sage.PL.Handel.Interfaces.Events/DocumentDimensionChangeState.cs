namespace Sage.PL.Handel.Interfaces.Events
{
    /// <summary>Stage of a document's line dimensioning: view opened or closed, editing begun or ended.</summary>
    public enum DocumentDimensionChangeState
    {
        Opened,
        Closed,
        BeginUpdate,
        EndUpdate
    }
}
