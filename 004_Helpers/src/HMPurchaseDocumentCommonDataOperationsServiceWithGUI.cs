/*
 * Data-operations service for purchase documents that forwards all its dependencies to its base.
 * It exposes a static list of data paths, which is built on the first read; every later read
 * returns that same list instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Users.Interfaces.Services;

public class HMPurchaseDocumentCommonDataOperationsServiceWithGUI : HMBaseDocumentDataOperationsServiceWithGUI
{
	#region Fields

	/// <summary>
	/// Null until DataXPaths is first read; static, so it is shared by all instances.
	/// </summary>
	private static List<string> _DataXPaths;

	#endregion

	#region Constructor

	[SuppressMessage("UseNull.Arguments", "RES-DER-01", Justification = "Ten typ parametru jest interfejsem, wiec null jest w porzadku.")]
	public HMPurchaseDocumentCommonDataOperationsServiceWithGUI(IDataToValuesService dataToValuesService, IDocumentTypeRepository documentTypeRepository, ICancelDocWithGuiService cancelDocumentService, IMainDataOperationsService mainDataOperationService, IWorkParametersRepository workParametersRepository, IAppSettingsProvider appSettingsProvider, IDocumentAllocator documentAllocator, ILoginService loginService)
		: base(dataToValuesService, documentTypeRepository, cancelDocumentService, mainDataOperationService, workParametersRepository, appSettingsProvider, documentAllocator, loginService)
	{
	}

	#endregion

	#region Properties

	public static List<string> DataXPaths
	{
		get
		{
			if (_DataXPaths == null)
			{
				// Two entries: "PurchaseDocument" passed through JoinWithRoot, and
				// "PurchaseDocument" followed by DocumentReceiverAddressField, passed the same
				// way.
				_DataXPaths = new List<string>
				{
					new object[]
					{
						"PurchaseDocument"
					}.JoinWithRoot(),

					new object[]
					{
						"PurchaseDocument",
						DocumentReceiverAddressField
					}.JoinWithRoot()
				};
			}

			// Callers get the cached list itself, so any change they make is seen by every later
			// reader.
			return _DataXPaths;
		}
	}

	#endregion
}
