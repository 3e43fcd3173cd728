using System;

namespace Sage.PL.Database.Interfaces
{
    /// <summary>Tells when the company database is closed, so caches of its data can be dropped.</summary>
    public interface IDatabaseManager
    {
        event EventHandler<DatabaseEventArgs> DatabaseClosed;

        /// <summary>Reports that the company database was closed.</summary>
        void CloseDatabase(string databaseName);
    }
}
