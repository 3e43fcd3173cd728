namespace Sage.PL.Handel.Interfaces.DTO.DbLocks
{
    /// <summary>
    /// An application lock held on a record.
    /// </summary>
    public interface IAppLock
    {
        /// <summary>The id of the locked record.</summary>
        int ResourceId { get; }

        /// <summary>Table id of the locked resource.</summary>
        int ResourceType { get; }
    }
}
