// Stand-in for the Prism library: the older namespace's event aggregator, the same one as Prism.Events'.
namespace Microsoft.Practices.Prism.Events
{
    public class EventAggregator : global::Prism.Events.EventAggregator
    {
    }
}
