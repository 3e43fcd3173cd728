namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A view whose frame (window or tab) the native application can bring forward, send back or minimize.
    /// </summary>
    public interface IFrameManager
    {
        void ActivateFrame();

        void BuryFrame();

        void MinimizeFrame();
    }
}
