// Stand-in for the Prism library: identifies one subscription to an event.
namespace Prism.Events
{
    public sealed class SubscriptionToken
    {
    }
}
