namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A view whose frame the native application can close.
    /// </summary>
    public interface IClosingFrame
    {
        void CloseFrame();
    }
}
