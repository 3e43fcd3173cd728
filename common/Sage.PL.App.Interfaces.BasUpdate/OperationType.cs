namespace Sage.PL.App.Interfaces.BasUpdate
{
    /// <summary>Kind of change of a database record.</summary>
    public enum OperationType
    {
        Insert,
        Update,
        Delete
    }
}
