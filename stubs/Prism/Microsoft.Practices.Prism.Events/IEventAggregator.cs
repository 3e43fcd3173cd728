// Stand-in for the Prism library (older namespace): the event aggregator, implemented by Prism.Events.EventAggregator.
using Prism.Events;

namespace Microsoft.Practices.Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
