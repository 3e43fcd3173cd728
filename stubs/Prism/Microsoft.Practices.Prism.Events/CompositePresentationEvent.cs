// Stand-in for the Prism library (older namespace): the same event as Prism.Events.PubSubEvent<T>.
using System;
using Prism.Events;

namespace Microsoft.Practices.Prism.Events
{
    public class CompositePresentationEvent<TPayload> : PubSubEvent<TPayload>
    {
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
            => Subscribe(action, (global::Prism.Events.ThreadOption)threadOption);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => Subscribe(action, (global::Prism.Events.ThreadOption)threadOption, keepSubscriberReferenceAlive);
    }
}
