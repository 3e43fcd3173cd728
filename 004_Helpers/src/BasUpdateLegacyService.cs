/*
 * Two classes that give the bootstrappers concrete types for interface registrations.
 */
using Lorvomex.PL.Common.eArchive.API.Interfaces;

internal class BasUpdateLegacyService : Sage.PL.App.Interfaces.BasUpdate.IBasUpdateLegacyService
{
}

public class HMeArchiveImportService : IInvoiceImportService
{
}
