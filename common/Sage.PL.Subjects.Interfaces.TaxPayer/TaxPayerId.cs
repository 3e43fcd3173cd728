using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;

namespace Sage.PL.Subjects.Interfaces.TaxPayer
{
    /// <summary>A taxpayer number (NIP or REGON) to look a taxpayer up by.</summary>
    public class TaxPayerId
    {
        public TaxPayerId(TaxPayerIdType type, string value)
        {
            Type = type;
            Value = value;
        }

        public TaxPayerIdType Type { get; private set; }

        public string Value { get; private set; }
    }
}
