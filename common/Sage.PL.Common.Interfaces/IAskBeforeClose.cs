namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A view the shell asks before closing it, e.g. to save its changes.
    /// </summary>
    public interface IAskBeforeClose
    {
        /// <summary>True when the view may close.</summary>
        bool CanClose();
    }
}
