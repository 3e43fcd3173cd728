namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A payment form: its name, the payment term in days (<see cref="Long"/>) and the register type it belongs to.
    /// </summary>
    public class PaymentForm
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Long { get; set; }
        public int RegistryType { get; set; }
    }
}
