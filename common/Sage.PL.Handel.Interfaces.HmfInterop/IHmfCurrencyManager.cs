using System;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// The native application's currency rates.
    /// </summary>
    public interface IHmfCurrencyManager
    {
        /// <summary>
        /// Rate of the currency for the date, without the currency's conversion factor; 0 when none is
        /// known.
        /// </summary>
        double GetCurrencyRateWithoutFactorForDate(string currency, bool sellingRate, DateTime date, bool searchBackward, bool withTableRate);

        /// <summary>Current rate of the currency, without the currency's conversion factor.</summary>
        double GetCurrencyRateWithoutFactor(string currency, bool sellingRate);
    }
}
