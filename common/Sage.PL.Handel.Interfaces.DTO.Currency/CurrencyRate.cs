namespace Sage.PL.Handel.Interfaces.DTO.Currency
{
    /// <summary>
    /// Rate of a currency into PLN, as given with a calculation request.
    /// </summary>
    public class CurrencyRate
    {
        public string Currency { get; set; }
        public decimal Rate { get; set; }
    }
}
