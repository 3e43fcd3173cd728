// Stand-in for the Prism library: on which thread a subscriber is called.
namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}
