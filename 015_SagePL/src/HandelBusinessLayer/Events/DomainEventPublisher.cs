/*
 * Gives each managed thread its own lazily created Prism event aggregator, held in a static
 * dictionary keyed by thread id, so publishing reaches only subscriptions made through the same
 * thread's instance.
 */
using Microsoft.Practices.Prism.Events;
using System.Collections.Generic;
using System.Threading;

namespace Sage.PL.HandelBusinessLayer.Events
{
    public class DomainEventPublisher : EventAggregator
    {
        private static Dictionary<int, DomainEventPublisher> threadAggregatorDict = new Dictionary<int, DomainEventPublisher>();
        private static readonly object threadAggregatorDictLock = new object();

        /// <summary>
        /// Being private, the constructor leaves Instance as the only way to obtain a publisher.
        /// </summary>
        private DomainEventPublisher()
        {
        }

        public static DomainEventPublisher Instance()
        {
            // The lock serializes the lookup and insert, because Dictionary does not support
            // concurrent writers.
            lock (threadAggregatorDictLock)
            {
                if (!threadAggregatorDict.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                {
                    threadAggregatorDict[Thread.CurrentThread.ManagedThreadId] = new DomainEventPublisher();
                }
                return threadAggregatorDict[Thread.CurrentThread.ManagedThreadId];
            }
        }

    }
}
