using System;

namespace Sage.PL.Database.Interfaces
{
    /// <summary>The company database that was opened or closed.</summary>
    public class DatabaseEventArgs : EventArgs
    {
        public DatabaseEventArgs(string databaseName)
        {
            DatabaseName = databaseName;
        }

        public string DatabaseName { get; private set; }
    }
}
