namespace Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>Starting a process or opening a file with its program, behind an interface.</summary>
    public interface IProcessWrapper
    {
        void Start(string fileName);
    }
}
