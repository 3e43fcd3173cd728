// Stand-in for the Prism library (not served by a package registry).
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>Category of a log entry.</summary>
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }
}
