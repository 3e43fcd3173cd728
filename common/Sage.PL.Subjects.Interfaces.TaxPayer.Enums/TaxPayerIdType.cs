namespace Sage.PL.Subjects.Interfaces.TaxPayer.Enums
{
    /// <summary>The kind of number a taxpayer is looked up by.</summary>
    public enum TaxPayerIdType
    {
        NIP,
        REGON
    }
}
