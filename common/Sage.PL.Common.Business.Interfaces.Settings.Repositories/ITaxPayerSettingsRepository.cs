using Sage.PL.Common.Business.Interfaces.Settings.Enums;

namespace Sage.PL.Common.Business.Interfaces.Settings.Repositories
{
    /// <summary>Which registries the program uses to check contractors and to fetch their data.</summary>
    public interface ITaxPayerSettingsRepository
    {
        TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices { get; }

        TaxPayerDataProviderServiceType TaxPayerDataProviderServices { get; }
    }
}
