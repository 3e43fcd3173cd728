namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Comparison of a query condition.
    /// </summary>
    public enum SSOperationType
    {
        kEquals,
        kIn
    }
}
