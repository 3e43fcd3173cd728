using System;
using Sage.PL.Common.Metadata.API.Events;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>Tells subscribers about changes of data, by data name.</summary>
    public interface IDataNotificationsService
    {
        /// <summary>Calls the handler for each change of one of the data names that passes the filter (all when null).</summary>
        void RegisterForDataNotifications(string[] dataNames, Action<DataNotificationEventArgs> handler, Func<DataNotificationEventArgs, bool> filter);

        /// <summary>Reports a change to the subscribers of its data name.</summary>
        void Notify(DataNotificationEventArgs notification);
    }
}
