namespace Sage.PL.Handel.Interfaces.Enums
{
    /// <summary>Document character whose stored descriptions are offered (id of the document type).</summary>
    public enum DocumentsTypesDescriptionsEnum
    {
        RW = 9,
        PW = 10
    }
}
