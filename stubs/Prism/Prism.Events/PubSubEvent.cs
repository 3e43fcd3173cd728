// Stand-in for the Prism library: an event with a payload that reaches its subscribers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// Publishes a payload to the subscribers, on the thread each one asked for. A subscriber held
    /// weakly is dropped once its target is collected.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
            => Subscribe(action, ThreadOption.PublisherThread, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
            => Subscribe(action, threadOption, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
            => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            var subscription = new Subscription(action, threadOption, keepSubscriberReferenceAlive, filter);
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> current;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.GetAction() == null);
                current = subscriptions.ToList();
            }
            foreach (var subscription in current)
            {
                var action = subscription.GetAction();
                if (action == null || (subscription.Filter != null && !subscription.Filter(payload)))
                {
                    continue;
                }
                switch (subscription.ThreadOption)
                {
                    // With no context, this stub calls a UIThread subscriber on the publisher
                    // thread; Prism instead throws when subscribing with UIThread if the
                    // aggregator was not built on the UI thread.
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => action(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        /// <summary>Removes the subscriptions of an equal delegate (same target and method).</summary>
        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                // This stub removes every matching subscription; Prism removes only the first
                // match.
                subscriptions.RemoveAll(s => s.Matches(subscriber));
            }
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        public bool Contains(Action<TPayload> subscriber)
        {
            lock (subscriptions)
            {
                return subscriptions.Any(s => s.Matches(subscriber));
            }
        }

        private sealed class Subscription
        {
            private readonly Action<TPayload> strongAction;
            private readonly WeakReference target;
            private readonly MethodInfo method;

            public Subscription(Action<TPayload> action, ThreadOption threadOption, bool keepAlive, Predicate<TPayload> filter)
            {
                if (keepAlive || action.Target == null)
                {
                    strongAction = action;
                }
                else
                {
                    target = new WeakReference(action.Target);
                }
                method = action.Method;
                ThreadOption = threadOption;
                // The filter is held strongly even when the action is held weakly; Prism holds the
                // filter weakly in that case too.
                Filter = filter;
            }

            public SubscriptionToken Token { get; } = new SubscriptionToken();

            public ThreadOption ThreadOption { get; }

            public Predicate<TPayload> Filter { get; }

            public Action<TPayload> GetAction()
            {
                if (strongAction != null)
                {
                    return strongAction;
                }
                var instance = target.Target;
                return instance == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), instance, method);
            }

            public bool Matches(Action<TPayload> other)
            {
                var instance = strongAction != null ? strongAction.Target : target.Target;
                return other != null && other.Method == method && Equals(other.Target, instance);
            }
        }
    }
}
