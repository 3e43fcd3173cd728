namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A VAT rate; <see cref="Value"/> is a fraction, e.g. 0.23.
    /// </summary>
    public class VatRate
    {
        public int Id { get; set; }
        public double Value { get; set; }
        public bool IsActive { get; set; }
        /// <summary>The position of the rate in lists.</summary>
        public int OrderNumber { get; set; }
        /// <summary>Name of the rate as the user sees it, e.g. "23%" or "zw".</summary>
        public string Name { get; set; }
        /// <summary>Kind of the rate; only a normal rate has a percentage in <see cref="Value"/>.</summary>
        public Sage.PL.HandelBusinessLayer.Enums.VatRateType Type { get; set; }
        /// <summary>Whether the rate is "not subject to tax" (NP).</summary>
        public bool IsNP { get; set; }
    }
}
