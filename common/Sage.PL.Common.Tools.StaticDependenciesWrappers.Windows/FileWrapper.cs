/*
 * Writes a byte array to a file through File.WriteAllBytes, which creates the file or overwrites
 * an existing one.
 */
using System.IO;
using Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows
{
    /// <summary>Passes file operations to System.IO.File.</summary>
    public class FileWrapper : IFileWrapper
    {
        public void WriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);
    }
}
