namespace Sage.PL.App.Interfaces.BasUpdate
{
    /// <summary>
    /// Notices of data changed by the native application.
    /// </summary>
    public interface IBasUpdateLegacyService
    {
    }
}
