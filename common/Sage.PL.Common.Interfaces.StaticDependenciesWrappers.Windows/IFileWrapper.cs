namespace Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows
{
    /// <summary>The file operations of System.IO.File the program uses, behind an interface.</summary>
    public interface IFileWrapper
    {
        void WriteAllBytes(string path, byte[] bytes);
    }
}
