namespace Sage.PL.App.Interfaces
{
    /// <summary>
    /// Names of the shell's regions.
    /// </summary>
    public static class RegionNames
    {
        /// <summary>The main menu bar; top-level menus are added to it.</summary>
        public const string MenuRegion = "MenuRegion";
    }
}
