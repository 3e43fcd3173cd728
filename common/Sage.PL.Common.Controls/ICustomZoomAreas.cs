namespace Sage.PL.Common.Controls
{
    /// <summary>
    /// Marks a view that sets its own zoom areas instead of being zoomed as a whole by the shell.
    /// </summary>
    public interface ICustomZoomAreas
    {
    }
}
