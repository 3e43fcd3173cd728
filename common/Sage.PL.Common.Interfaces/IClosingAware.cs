namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A view told that its frame is closing.
    /// </summary>
    public interface IClosingAware
    {
        void ClosingFrame();
    }
}
