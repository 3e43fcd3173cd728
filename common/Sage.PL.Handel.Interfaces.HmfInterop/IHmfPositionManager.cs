namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>The application's handling of document lines.</summary>
    public interface IHmfPositionManager
    {
    }
}
