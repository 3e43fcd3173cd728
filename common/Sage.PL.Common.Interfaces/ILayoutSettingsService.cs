using System.Collections.Generic;
using System.IO;

namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// The user's named grid layouts of a view; the empty name is the view's default layout.
    /// </summary>
    public interface ILayoutSettingsService
    {
        void SaveLayoutSettings(string viewName, string layoutName, Stream stream);

        /// <summary>Reads a layout; the stream is null when there is none.</summary>
        void ReadLayoutSettings(string viewName, string layoutName, out MemoryStream stream);

        /// <summary>The names of the view's named layouts.</summary>
        List<string> GetLayoutNames(string viewName);
    }
}
