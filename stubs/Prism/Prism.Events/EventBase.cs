// Stand-in for the Prism library: the base of the aggregated events.
using System.Threading;

namespace Prism.Events
{
    public abstract class EventBase
    {
        /// <summary>The context that runs UI-thread subscribers; set by the aggregator.</summary>
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
