// Stand-in for the Prism library (not served by a package registry).
using System;
using System.Globalization;
using System.IO;

namespace Microsoft.Practices.Prism.Logging
{
    /// <summary>Writes log entries as lines of text to a writer (the error output by default).</summary>
    public class TextLogger : ILoggerFacade
    {
        private readonly TextWriter writer;

        public TextLogger() : this(Console.Error)
        {
        }

        public TextLogger(TextWriter writer)
        {
            this.writer = writer;
        }

        public void Log(string message, Category category, Priority priority)
        {
            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:u} {1}({2}): {3}", DateTime.Now, category.ToString().ToUpperInvariant(), priority, message));
        }
    }
}
