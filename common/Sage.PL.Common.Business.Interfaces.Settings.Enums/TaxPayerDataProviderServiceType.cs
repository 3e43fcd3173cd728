using System;

namespace Sage.PL.Common.Business.Interfaces.Settings.Enums
{
    /// <summary>The registries contractor data is fetched from; both may be set together.</summary>
    [Flags]
    public enum TaxPayerDataProviderServiceType
    {
        NoData = 0,
        OnlyGUS = 1,
        OnlyKas = 2
    }
}
