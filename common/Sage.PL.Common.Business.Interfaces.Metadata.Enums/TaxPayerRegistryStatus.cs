namespace Sage.PL.Common.Business.Interfaces.Metadata.Enums
{
    /// <summary>
    /// State of a bank account's white-list check: never checked, found, not found, or checked on
    /// an earlier day.
    /// </summary>
    public enum TaxPayerRegistryStatus
    {
        NotVerified,
        Present,
        Absent,
        Outdated
    }
}
