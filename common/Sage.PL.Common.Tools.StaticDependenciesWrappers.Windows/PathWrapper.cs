/*
 * Joins two path parts and gives the user's temporary folder by calling the matching
 * System.IO.Path methods.
 */
using System.IO;
using Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows
{
    /// <summary>Passes path operations to System.IO.Path.</summary>
    public class PathWrapper : IPathWrapper
    {
        public string Combine(string path1, string path2) => Path.Combine(path1, path2);

        public string GetTempPath() => Path.GetTempPath();
    }
}
