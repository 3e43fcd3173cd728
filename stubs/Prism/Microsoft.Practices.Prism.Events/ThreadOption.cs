// Stand-in for the Prism library (older namespace): on which thread a subscriber is called.
namespace Microsoft.Practices.Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}
