using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Notification of changed data. RemoteNotification is null for a change made in this
    /// process.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangedEventArgs(DataChangeType changeType, RemoteNotification remoteNotification = null)
        {
            ChangeType = changeType;
            RemoteNotification = remoteNotification;
        }

        public DataChangeType ChangeType { get; }

        public RemoteNotification RemoteNotification { get; }
    }
}
