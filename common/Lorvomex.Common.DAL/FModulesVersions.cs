namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Version checks of the program's modules against the database.
    /// </summary>
    public static class FModulesVersions
    {
        /// <summary>Whether the system version is checked when the program starts.</summary>
        public static bool VerifySystemVersion { get; set; }
    }
}
