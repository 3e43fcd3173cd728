using Sage.PL.Common.Business.Interfaces.Settings.Enums;

public partial class HMTaxPayerSettingsRepository
{
	/// <summary>
	/// Contractor data comes from the statistics registry when the native settings say so, else
	/// from the tax administration.
	/// </summary>
	public TaxPayerDataProviderServiceType TaxPayerDataProviderServices
	{
		get
		{
			return IsGusSettings() ? TaxPayerDataProviderServiceType.OnlyGUS : TaxPayerDataProviderServiceType.OnlyKas;
		}
	}

	/// <summary>
	/// The registries the contractor status is checked in, as the native settings give them
	/// (selector 1 of the same native check).
	/// </summary>
	public TaxPayerCheckStatusServiceType TaxPayerCheckStatusServices
	{
		get
		{
			return (TaxPayerCheckStatusServiceType)Module1.KasOrGusDataValidation(1);
		}
	}
}
