namespace Sage.PL.Handel.BusinessLayer.Interfaces.Pricing
{
    /// <summary>
    /// Gives the current rate of a currency.
    /// </summary>
    public interface ICurrencyRateProvider
    {
        decimal GetCurrencyRate(string currencyShortcut);
    }
}
