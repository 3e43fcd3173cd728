namespace Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>The path operations of System.IO.Path the program uses, behind an interface.</summary>
    public interface IPathWrapper
    {
        string Combine(string path1, string path2);

        string GetTempPath();
    }
}
