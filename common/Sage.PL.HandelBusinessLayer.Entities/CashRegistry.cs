namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A cash or bank register; its type decides which payment forms it takes.
    /// </summary>
    public class CashRegistry
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int RegistryType { get; set; }
        public int? IdPaymentForm { get; set; }
        public int? DefaultIdPaymentForm { get; set; }
    }
}
