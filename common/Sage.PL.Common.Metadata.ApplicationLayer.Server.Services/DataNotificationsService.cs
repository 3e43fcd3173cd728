/*
 * Keeps each subscription as data names, a handler and an optional filter, in a locked list.
 * Notify picks the subscriptions whose names include the notification's data name and whose
 * filter, if any, accepts it, then calls their handlers in registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.Events;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>In-process notifications of data changes, by data name.</summary>
    public class DataNotificationsService : IDataNotificationsService
    {
        private readonly List<Tuple<string[], Action<DataNotificationEventArgs>, Func<DataNotificationEventArgs, bool>>> subscriptions =
            new List<Tuple<string[], Action<DataNotificationEventArgs>, Func<DataNotificationEventArgs, bool>>>();

        public void RegisterForDataNotifications(string[] dataNames, Action<DataNotificationEventArgs> handler, Func<DataNotificationEventArgs, bool> filter)
        {
            lock (subscriptions)
            {
                subscriptions.Add(Tuple.Create(dataNames, handler, filter));
            }
        }

        public void Notify(DataNotificationEventArgs notification)
        {
            List<Tuple<string[], Action<DataNotificationEventArgs>, Func<DataNotificationEventArgs, bool>>> matching;
            lock (subscriptions)
            {
                matching = subscriptions.Where(s => s.Item1.Contains(notification.DataName) && (s.Item3 == null || s.Item3(notification))).ToList();
            }
            // Handlers run on a copied list after the lock is released, so a handler may register
            // new subscriptions without changing the set being called.
            matching.ForEach(s => s.Item2(notification));
        }
    }
}
