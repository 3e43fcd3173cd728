using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Marks a change notification that came from another session; SessionUID names the session
    /// that made the change.
    /// </summary>
    public class RemoteNotification
    {
        public RemoteNotification(Guid sessionUID)
        {
            SessionUID = sessionUID;
        }

        public Guid SessionUID { get; }
    }
}
