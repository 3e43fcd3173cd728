namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// The session of this process with the company database, opened by the data layer on its
    /// first connection.
    /// </summary>
    public static class FCommonServer
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Raised before a database upgrade starts; a handler may cancel it.
        /// </summary>
        public static event System.EventHandler<StartingUpgradeEventArgs> StartingUpgrade;

        public static CommonSession CurrentSession { get; private set; }

        public static bool CurrentSessionOpened => CurrentSession != null;

        /// <summary>
        /// Opens the session unless it is open already; returns it.
        /// </summary>
        public static CommonSession OpenSession()
        {
            lock (sync)
                return CurrentSession ?? (CurrentSession = new CommonSession());
        }
    }
}
