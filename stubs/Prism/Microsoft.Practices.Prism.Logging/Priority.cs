// Stand-in for the Prism library (not served by a package registry).
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>Priority of a log entry.</summary>
    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }
}
