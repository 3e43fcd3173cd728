namespace Sage.PL.Subjects.Interfaces.TaxPayer.Enums
{
    /// <summary>VAT status of a taxpayer in the registry.</summary>
    public enum TaxPayerStatus
    {
        Active,
        Exempted,
        Unregistered
    }
}
