namespace Sage.PL.Handel.Interfaces.Enums.DbLocks
{
    /// <summary>
    /// How a record is locked for editing.
    /// </summary>
    public enum LockModes
    {
        /// <summary>Others may read; a second editor is refused.</summary>
        OptimisticRead
    }
}
