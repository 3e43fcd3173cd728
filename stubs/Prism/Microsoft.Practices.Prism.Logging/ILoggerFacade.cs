// Stand-in for the Prism library (not served by a package registry): the logging facade.
namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>Writes a log entry with its category and priority.</summary>
    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }
}
