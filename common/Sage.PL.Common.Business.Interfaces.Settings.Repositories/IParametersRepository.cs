namespace Sage.PL.Common.Business.Interfaces.Settings.Repositories
{
    /// <summary>Parameters of the company that the business layer reads.</summary>
    public interface IParametersRepository
    {
        /// <summary>The longest contractor shortcut the program accepts.</summary>
        int MaxContractorShortcutLength();
    }
}
