/*
 * Raises DatabaseClosed synchronously with the closed database's name each time CloseDatabase is
 * called; it holds no state and closes nothing itself.
 */
using System;
using Sage.PL.Database.Interfaces;

namespace Sage.PL.Database.Services
{
    /// <summary>Tells subscribers that the company database was closed.</summary>
    public class DatabaseManager : IDatabaseManager
    {
        public event EventHandler<DatabaseEventArgs> DatabaseClosed;

        public void CloseDatabase(string databaseName)
        {
            DatabaseClosed?.Invoke(this, new DatabaseEventArgs(databaseName));
        }
    }
}
