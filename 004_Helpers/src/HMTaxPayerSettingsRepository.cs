/*
 * Part of the tax-payer settings repository: IsGusSettings is true when the native
 * KasOrGusDataValidation(0) returns nonzero. Dispose follows the standard pattern, calling
 * ReleaseResources only for explicit disposal.
 */
using System;
using System.Runtime.InteropServices;

public partial class HMTaxPayerSettingsRepository : Sage.PL.Common.Business.Interfaces.Settings.Repositories.ITaxPayerSettingsRepository, IDisposable
{
	private bool IsGusSettings()
	{
		return Module1.KasOrGusDataValidation(0) != 0;
	}

	private void ReleaseResources()
	{
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseResources();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
