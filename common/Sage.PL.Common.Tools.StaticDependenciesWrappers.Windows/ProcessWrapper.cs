using System.Diagnostics;
using Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows;

namespace Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows
{
    /// <summary>Opens a file with the program the system associates with it.</summary>
    public class ProcessWrapper : IProcessWrapper
    {
        public void Start(string fileName) => Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
    }
}
