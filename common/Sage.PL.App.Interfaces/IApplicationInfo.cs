namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// Facts of the running application; ModuleCode names it in stored settings and procedures.
    /// </summary>
    public interface IApplicationInfo
    {
        string ModuleCode { get; }
    }
}
