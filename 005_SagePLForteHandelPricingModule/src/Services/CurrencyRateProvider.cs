using Sage.PL.Handel.BusinessLayer.Interfaces.Pricing;
using Sage.PL.Handel.Interfaces.HmfInterop;

namespace Sage.PL.Forte.Handel.Pricing.Module.Services
{
    /// <summary>
    /// Usługa zwracająca wartości waluty.
    /// </summary>
    public class CurrencyRateProvider : ICurrencyRateProvider
    {
        private IHmfCurrencyManager currencyManager;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="currencyManager">Obiekt <see cref="IHmfCurrencyManager"/>.</param>
        public CurrencyRateProvider(IHmfCurrencyManager currencyManager)
        {
            this.currencyManager = currencyManager;
        }

        /// <summary>
        /// Pobiera wartość kursu waluty.
        /// </summary>
        /// <param name="currencyShortcut">Symbol waluty.</param>
        /// <returns>Wartość waluty.</returns>
        public decimal GetCurrencyRate(string currencyShortcut)
        {
            // The second argument is passed as true on every call; the double result is converted
            // to decimal, which throws OverflowException for values outside decimal's range.
            return (decimal)currencyManager.GetCurrencyRateWithoutFactor(currencyShortcut, true);
        }
    }
}
