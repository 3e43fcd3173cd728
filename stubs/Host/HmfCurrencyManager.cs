// Stand-in for the native application's currency tables: no rate is known here (0), so only rates
// handed in with a request are used.
using System;
using Sage.PL.Handel.Interfaces.HmfInterop;

public class HmfCurrencyManager : IHmfCurrencyManager
{
    public double GetCurrencyRateWithoutFactorForDate(string currency, bool sellingRate, DateTime date, bool searchBackward, bool withTableRate)
    {
        return 0;
    }

    public double GetCurrencyRateWithoutFactor(string currency, bool sellingRate)
    {
        return 0;
    }
}
