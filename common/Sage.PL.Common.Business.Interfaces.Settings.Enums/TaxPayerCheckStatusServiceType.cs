using System;

namespace Sage.PL.Common.Business.Interfaces.Settings.Enums
{
    /// <summary>The registries the taxpayer status is checked in; several may be set together.</summary>
    [Flags]
    public enum TaxPayerCheckStatusServiceType
    {
        BrakDanych = 0,
        TaxPayerRegistry = 1,
        KAS = 2,
        OnlyVies = 4
    }
}
