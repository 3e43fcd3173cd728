/*
 * Wraps the event aggregator so that one object both publishes and subscribes events keyed by
 * payload type. Each subscription's token is kept as an unsubscribe action. Dispose runs all of
 * those actions, ending only the subscriptions made through this instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.Events;

namespace Sage.PL.App.Interfaces.Services
{
    /// <summary>
    /// Publishes and subscribes payload events through the event aggregator, one event per payload
    /// type; <see cref="Dispose"/> ends every subscription made through it.
    /// </summary>
    public class EventPubSubService : IDisposable
    {
        private readonly IEventAggregator eventAggregator;
        private readonly List<Action> unsubscribers = new List<Action>();

        public EventPubSubService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public void Subscribe<TPayload>(Action<TPayload> action, Predicate<TPayload> filter, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            var pubSubEvent = eventAggregator.GetEvent<CompositePresentationEvent<TPayload>>();
            // The ThreadOption value is cast by its number to the Prism enum. When
            // keepSubscriberReferenceAlive is false, the aggregator holds only a weak reference to
            // the handler.
            var token = pubSubEvent.Subscribe(action, (global::Prism.Events.ThreadOption)threadOption, keepSubscriberReferenceAlive, filter);
            unsubscribers.Add(() => pubSubEvent.Unsubscribe(token));
        }

        public void Publish<TPayload>(TPayload payload)
        {
            // Every subscriber to this payload type on the aggregator receives the payload, not
            // only those that subscribed here.
            eventAggregator.GetEvent<CompositePresentationEvent<TPayload>>().Publish(payload);
        }

        public void Dispose()
        {
            foreach (var unsubscribe in unsubscribers)
            {
                unsubscribe();
            }
            // The list is cleared after unsubscribing, so a second Dispose does nothing.
            unsubscribers.Clear();
        }
    }
}
