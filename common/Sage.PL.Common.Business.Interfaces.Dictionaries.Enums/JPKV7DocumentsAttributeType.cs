namespace Sage.PL.Common.Business.Interfaces.Dictionaries.Enums
{
    /// <summary>Which documents a VAT report (JPK V7) marker applies to: sale, purchase, or both (WSPOLNY).</summary>
    public enum JPKV7DocumentsAttributeType
    {
        WSPOLNY,
        SPRZEDAZ,
        ZAKUP
    }
}
