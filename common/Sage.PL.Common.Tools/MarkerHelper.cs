namespace Sage.PL.Common.Tools
{
    /// <summary>
    /// Display form of marker shortcuts.
    /// </summary>
    public static class MarkerHelper
    {
        /// <summary>
        /// The shortcut as shown: without surrounding blanks; null shows as "".
        /// </summary>
        public static string GetVisibleValue(string shortcut) => shortcut?.Trim() ?? string.Empty;
    }
}
