/*
 * Builds, caches and gates the GUI operations (toolbar entries, menu items, report and extension
 * commands) offered for sale, foreign order, inventory and purchase documents, keyed by data
 * XPath. HMFormHelper keeps per-XPath operation lists built on first request through the
 * LoadCachedOperations hook, plus name tables for report and extension operations, and drops all
 * of it when the user logs off. HMBaseDocumentDataOperationsServiceWithGUI fills that hook from
 * the document type behind the XPath and answers CanExecuteOperation from flags read out of the
 * document data. The sale, foreign order and inventory subclasses each publish the XPaths they
 * serve.
 */
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

public partial class HMFormHelper
{
	/// <summary>
	/// Creates two 12-byte native blocks and the three operation tables, then subscribes to log-off
	/// so the cached state is reset for each session.
	/// </summary>
	public unsafe HMFormHelper(ILoginService loginService)
	{
		// The block is zeroed as three 32-bit words, 3 × 4 = 12 bytes, which matches the requested
		// size. The pointer is stored even when the allocation returns null.
		std.vx* kgwOperations = (std.vx*)(void*)Module1.@new(12U);
		if (kgwOperations != null)
		{
			int* kgwWords = (int*)kgwOperations;
			kgwWords[0] = 0;
			kgwWords[1] = 0;
			kgwWords[2] = 0;
		}
		this._KgwOperations = kgwOperations;
		std.vx* summaryOperations = (std.vx*)(void*)Module1.@new(12U);
		if (summaryOperations != null)
		{
			int* summaryWords = (int*)summaryOperations;
			summaryWords[0] = 0;
			summaryWords[1] = 0;
			summaryWords[2] = 0;
		}
		this._SummaryOperations = summaryOperations;
		this._ReportOperations = new Dictionary<string, ReportInfo>();
		this._ExtensionOperations = new Dictionary<string, int>();
		this._CachedOperations = new Dictionary<string, List<DataOperation>>();
		// The login service holds a reference to this helper through this handler, so log-off
		// reaches every helper constructed with it.
		loginService.UserLoggedOff += new EventHandler<EventArgs>(this.OnUserLoggedOff);
	}

	/// <summary>
	/// Hook that fills an empty list for one XPath. The base version adds nothing, so without an
	/// override every XPath caches an empty list.
	/// </summary>
	protected virtual void LoadCachedOperations(string dataXPath, List<DataOperation> operations)
	{
	}

	/// <summary>
	/// Returns the operations for an XPath, building them once per session through
	/// LoadCachedOperations. When Module1.AmIsLoggedFirm() returns 0 the result is empty and
	/// nothing is cached.
	/// </summary>
	protected List<DataOperation> GetCachedOperations(string dataXPath)
	{
		List<DataOperation> result = new List<DataOperation>();
		if (Module1.AmIsLoggedFirm() != 0)
		{
			// A cache miss stores the list even if the hook left it empty, so the hook runs only
			// once for each XPath until log-off clears the cache.
			if (!this._CachedOperations.ContainsKey(dataXPath))
			{
				List<DataOperation> list = new List<DataOperation>();
				this.LoadCachedOperations(dataXPath, list);
				this._CachedOperations[dataXPath] = list;
			}
			// The caller gets a new list holding the cached entries, so adding or removing items
			// in it leaves the cache unchanged. The DataOperation objects themselves are shared.
			result.AddRange(this._CachedOperations[dataXPath]);
		}
		return result;
	}

	/// <summary>
	/// Default extension hooks: the UI checks return false and the commands do nothing until a
	/// subclass overrides them.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected virtual bool CommandUIExtensionContextMenu(string dataXPath, int key, uint id)
	{
		return false;
	}

	protected virtual void CommandExtensionContextMenu(string dataXPath, int key, uint id)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	protected virtual bool CommandUIExtensionInfoMenu(string dataXPath, int key, uint id)
	{
		return false;
	}

	protected virtual void CommandExtensionInfoMenu(string dataXPath, int key, uint id)
	{
	}

	/// <summary>
	/// Report and extension operations are recognised only by name, through presence in their
	/// tables.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected bool IsReportOperation(string name)
	{
		return this._ReportOperations.ContainsKey(name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	protected bool IsExtensionOperation(string name)
	{
		return this._ExtensionOperations.ContainsKey(name);
	}

	/// <summary>
	/// Succeeds only if the name is registered and starts with one of the two extension prefixes
	/// from MetadataConstHelper. The stored int key and dwId are then handed to the matching
	/// UI-check hook; any other name returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected bool CanExecuteExtensionOperation(string dataXPath, string name, uint dwId)
	{
		int key;
		if (this._ExtensionOperations.TryGetValue(name, out key))
		{
			if (name.StartsWith(MetadataConstHelper.ExtensionContextMenuOperation))
			{
				return this.CommandUIExtensionContextMenu(dataXPath, key, dwId);
			}
			if (name.StartsWith(MetadataConstHelper.ExtensionInfoMenuOperation))
			{
				return this.CommandUIExtensionInfoMenu(dataXPath, key, dwId);
			}
		}
		return false;
	}

	/// <summary>
	/// Runs an extension command only after CanExecuteExtensionOperation approves it, dispatching
	/// on the same name prefixes.
	/// </summary>
	protected void ExecuteExtensionOperation(string dataXPath, string name, uint dwId)
	{
		if (this.CanExecuteExtensionOperation(dataXPath, name, dwId))
		{
			if (name.StartsWith(MetadataConstHelper.ExtensionContextMenuOperation))
			{
				// The indexer cannot miss here, because the approval above is true only when
				// TryGetValue found the name.
				this.CommandExtensionContextMenu(dataXPath, this._ExtensionOperations[name], dwId);
				return;
			}
			if (name.StartsWith(MetadataConstHelper.ExtensionInfoMenuOperation))
			{
				this.CommandExtensionInfoMenu(dataXPath, this._ExtensionOperations[name], dwId);
			}
		}
	}

	/// <summary>
	/// On log-off the two native blocks are passed to Module1.mri and all three tables are emptied.
	/// The next GetCachedOperations call therefore rebuilds the lists under the new login.
	/// </summary>
	private unsafe void OnUserLoggedOff(object sender, EventArgs e)
	{
		Module1.mri(this._KgwOperations);
		Module1.mri(this._SummaryOperations);
		this._ReportOperations.Clear();
		this._ExtensionOperations.Clear();
		this._CachedOperations.Clear();
	}

	/// <summary>
	/// Native block allocated in the constructor and handed to Module1.mri on log-off.
	/// </summary>
	private unsafe std.vx* _KgwOperations;

	private unsafe std.vx* _SummaryOperations;

	/// <summary>
	/// Names of report operations; a name found here makes CanExecuteOperation depend only on a
	/// positive Id.
	/// </summary>
	private Dictionary<string, ReportInfo> _ReportOperations;

	/// <summary>
	/// Maps an extension operation name to the int key forwarded to the extension command hooks.
	/// </summary>
	private Dictionary<string, int> _ExtensionOperations;

	/// <summary>
	/// Operation lists per data XPath, filled lazily and emptied on log-off.
	/// </summary>
	private Dictionary<string, List<DataOperation>> _CachedOperations;
}

/// <summary>
/// Shared operation names and tag strings used when building and dispatching operations.
/// </summary>
public class MetadataConstHelper
{
	/// <summary>
	/// Tag string attached to every UI operation built in LoadCachedOperations.
	/// </summary>
	public static string Tags = "BuildIn,WithUI";
	public static string MainOperations = "MainOperations";
	public static string KgwOperations = "KgwOperations";
	public static string SummaryOperations = "SummaryOperations";
	public static string ReportOperations = "ReportOperations";
	/// <summary>
	/// These two values are matched as prefixes with StartsWith, so an extension operation name
	/// must begin with one of them to be dispatched.
	/// </summary>
	public static string ExtensionContextMenuOperation = "ExtensionContextMenuOperation";
	public static string ExtensionInfoMenuOperation = "ExtensionInfoMenuOperation";
	public static string OperationsToolbar = "OperationsToolbar";
}

public abstract partial class HMBaseDocumentDataOperationsServiceWithGUI : HMFormHelper, IDataOperationsService, IDisposable
{
	/// <summary>
	/// Stores the injected services. Session caching and log-off handling come from the base
	/// constructor.
	/// </summary>
	public HMBaseDocumentDataOperationsServiceWithGUI(IDataToValuesService dataToValuesService, IDocumentTypeRepository documentTypeRepository, ICancelDocWithGuiService cancelDocumentService, IMainDataOperationsService mainDataOperationService, IWorkParametersRepository workParametersRepository, IAppSettingsProvider appSettingsProvider, IDocumentAllocator documentAllocator, ILoginService loginService) : base(loginService)
	{
		this._DataToValuesService = dataToValuesService;
		this._DocumentTypeRepository = documentTypeRepository;
		this._CancelDocService = cancelDocumentService;
		this._MainDataOperationService = mainDataOperationService;
		this._WorkParametersRepository = workParametersRepository;
		this._AppSettingsProvider = appSettingsProvider;
		this._DocumentAllocator = documentAllocator;
	}

	/// <summary>
	/// Decides whether a named operation is enabled. The checks run in a fixed order, and
	/// operations tested before the document flags are read need no document data.
	/// </summary>
	public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		// Enabled unconditionally, before the document name or any data value is looked up.
		if (operationArgs.OperationName.Equals("ShowDefaultPositionDimensioning"))
		{
			return new OperationResult(operationArgs, true);
		}
		string documentDataName = this._DocumentAllocator.GetDocumentDataName(operationArgs.DataXPath);
		bool isEdited = false;
		// IsEdited is unboxed as bool and Id below as int. A value of another boxed type throws
		// InvalidCastException, and a missing key leaves the default of false or 0.
		if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("IsEdited"))
		{
			isEdited = (bool)operationArgs.OperationParams["IsEdited"];
		}
		if (operationArgs.OperationName.Equals("ShowAccountAssignments"))
		{
			return new OperationResult(operationArgs, !isEdited);
		}
		if (operationArgs.OperationName.Equals(HMBaseDocumentDataOperationsServiceWithGUI.PrintDocumentSubMenuClassic))
		{
			// With IsEdited true and AutoSaveDocumentToBuffer() false the classic print is
			// disabled; with either condition changed it is enabled.
			return new OperationResult(operationArgs, !isEdited || this._WorkParametersRepository.AutoSaveDocumentToBuffer());
		}
		// Each flag is read as a value, turned into text and parsed, so a null value throws
		// NullReferenceException and text that is not a boolean or short throws FormatException.
		// Every operation name checked after this point therefore needs all five fields present.
		bool isIssued = bool.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"IsIssued"
		}.Join<object>()).ToString());
		bool isCancelled = bool.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"Canceled"
		}.Join<object>()).ToString());
		bool isExported = bool.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"FkExported"
		}.Join<object>()).ToString());
		short docType = short.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"BaseType"
		}.Join<object>()).ToString());
		bool isImported = bool.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"HmImported"
		}.Join<object>()).ToString());
		// The cancel decision is delegated entirely to the cancel service, using the five document
		// flags and the edit state.
		if (operationArgs.OperationName.Equals("CancelDocument"))
		{
			return new OperationResult(operationArgs, this._CancelDocService.CanCancel(isEdited, isIssued, isCancelled, isExported, docType, isImported));
		}
		if (operationArgs.OperationName.Equals("DeleteFromBuffer"))
		{
			return new OperationResult(operationArgs, !isIssued);
		}
		if (operationArgs.OperationName.Equals("RemoveCorrectionItems"))
		{
			return new OperationResult(operationArgs, true);
		}
		if (operationArgs.OperationName.Equals("ShowVatRegisters"))
		{
			return new OperationResult(operationArgs, !isCancelled);
		}
		if (operationArgs.OperationName.Equals("ContractorDeliveryAddresses"))
		{
			// Enabled when the contractor id read from the document is above zero.
			return new OperationResult(operationArgs, this.GetContractorId(documentDataName, operationArgs.Data) > 0U);
		}
		int id = 0;
		if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("Id"))
		{
			id = (int)operationArgs.OperationParams["Id"];
		}
		bool hasId = id > 0;
		// Report operations need only Id > 0. For example Id = 0 disables them, while Id = 7
		// enables them.
		if (this.IsReportOperation(operationArgs.OperationName))
		{
			return new OperationResult(operationArgs, hasId);
		}
		if (this.IsExtensionOperation(operationArgs.OperationName))
		{
			// Extension operations also need Id > 0, which makes the cast to uint lossless; the
			// extension hooks then decide.
			return new OperationResult(operationArgs, hasId && this.CanExecuteExtensionOperation(operationArgs.DataXPath, operationArgs.OperationName, (uint)id));
		}
		// Any name not matched above is disabled.
		return new OperationResult(operationArgs, false);
	}

	/// <summary>
	/// Returns the session-cached list built by LoadCachedOperations, as a new list on each call.
	/// </summary>
	public virtual IList<DataOperation> GetOperations(string dataXPath)
	{
		return this.GetCachedOperations(dataXPath);
	}

	/// <summary>
	/// Looks up one operation by name in the cached list for that XPath.
	/// </summary>
	public virtual DataOperation GetOperation(string dataXPath, string operationName)
	{
		return this.GetOperations(dataXPath).GetOperationByName(operationName);
	}

	/// <summary>
	/// Builds the operation list for one XPath. Paths ending in an address field get only the
	/// contractor delivery addresses operation; all other paths get report and extension
	/// operations, plus toolbar and menu entries unless the document is a foreign order.
	/// </summary>
	protected override void LoadCachedOperations(string dataXPath, List<DataOperation> operations)
	{
		string lastElement = dataXPath.GetLastElement();
		if (!HMBaseDocumentDataOperationsServiceWithGUI.DocumentAddressField.Equals(lastElement) && !HMBaseDocumentDataOperationsServiceWithGUI.DocumentReceiverAddressField.Equals(lastElement))
		{
			string documentDataName = this._DocumentAllocator.GetDocumentDataName(dataXPath);
			if (!documentDataName.Equals("ForeignOrderDocument"))
			{
				string toolbarPath = new object[]
				{
					"Form",
					"Toolbar"
				}.Join<object>();
				// Top-level print entry placed on the form toolbar.
				operations.Add(new UIDataOperationExt(dataXPath, HMBaseDocumentDataOperationsServiceWithGUI.PrintDocument, "Wydruk", "PrintIcon", toolbarPath, MetadataConstHelper.Tags, "", "Wydruk")
				{
					DisplayOrder = 4
				});
				string printDocumentPath = new object[]
				{
					toolbarPath,
					HMBaseDocumentDataOperationsServiceWithGUI.PrintDocument
				}.Join<object>();
				// The classic print item is placed under the path toolbar/PrintDocument, so it
				// shows as a child of the print entry above.
				operations.Add(new UIDataOperationExt(dataXPath, HMBaseDocumentDataOperationsServiceWithGUI.PrintDocumentSubMenuClassic, "Wydruk dokumentu (klasyczny)", "", printDocumentPath, MetadataConstHelper.Tags, "ALT+D", "Wydruk dokumentu (klasyczny)"));
				operations.Add(new UIDataOperationExt(dataXPath, MetadataConstHelper.MainOperations, "Informacje", "InfoIconInfoBrush", toolbarPath, MetadataConstHelper.Tags, "", "Informacje")
				{
					DisplayOrder = 9
				});
				string infoMenuPath = new object[]
				{
					toolbarPath,
					MetadataConstHelper.MainOperations
				}.Join<object>();
				// An operation with an empty name and a "-" caption serves as a menu separator.
				// Separators at DisplayOrder 5, 50 and 70 sit between the entries at 30, 40, 60
				// and 71.
				operations.Add(new UIDataOperationExt(dataXPath, "", "-", "", infoMenuPath, MetadataConstHelper.Tags)
				{
					DisplayOrder = 5
				});
				operations.Add(new UIDataOperationExt(dataXPath, "ShowDefaultPositionDimensioning", "Domyślne wymiary pozycji...", "", infoMenuPath, MetadataConstHelper.Tags, "ALT+C", "Wyświetlenie okna domyślnych wymiarów pozycji")
				{
					DisplayOrder = 30
				});
				// The VAT registers entry is added only for sale and purchase documents.
				if (documentDataName.Equals("SaleDocument") || documentDataName.Equals("PurchaseDocument"))
				{
					operations.Add(new UIDataOperationExt(dataXPath, "ShowVatRegisters", "Rejestry Vat...", "", infoMenuPath, MetadataConstHelper.Tags, "", "Wyświetlenie okna rejestrów VAT")
					{
						DisplayOrder = 40
					});
				}
				operations.Add(new UIDataOperationExt(dataXPath, "", "-", "", infoMenuPath, MetadataConstHelper.Tags)
				{
					DisplayOrder = 50
				});
				operations.Add(new UIDataOperationExt(dataXPath, "ShowAccountAssignments", "Dekretacje...", "", infoMenuPath, MetadataConstHelper.Tags, "CTRL+E", "Wyświetlenie okna dekretacji księgowych")
				{
					DisplayOrder = 60
				});
				// The separator and the record entry are added only when UseDataMetadataXMLPreview
				// is on.
				if (this._AppSettingsProvider.UseDataMetadataXMLPreview)
				{
					operations.Add(new UIDataOperationExt(dataXPath, "", "-", "", infoMenuPath, MetadataConstHelper.Tags)
					{
						DisplayOrder = 70
					});
					operations.Add(new UIDataOperationExt(dataXPath, "RemoveCorrectionItems", "Rekord", "", infoMenuPath, MetadataConstHelper.Tags, "", "Pokaż rekord w tabeli")
					{
						DisplayOrder = 71
					});
				}
				string operationsToolbarPath = new object[]
				{
					"Form",
					"Toolbar",
					"OperationsToolbar"
				}.Join<object>();
				// The cancel entry goes on the operations toolbar with ExecutionPriority -100.
				operations.Add(new UIDataOperationExt(dataXPath, "CancelDocument", "Anuluj dokument", "", operationsToolbarPath, MetadataConstHelper.Tags, "", "Anuluj dokument")
				{
					ExecutionPriority = -100
				});
				// Inventory and purchase documents get no delete-from-buffer button.
				if (!documentDataName.Equals("InventoryDocument") && !documentDataName.Equals("PurchaseDocument"))
				{
					string buttonsPath = new object[]
					{
						"Form",
						"Buttons"
					}.Join<object>();
					operations.Add(new UIDataOperationExt(dataXPath, "DeleteFromBuffer", "Usuń z bufora", "", buttonsPath, MetadataConstHelper.Tags, "", "Usunięcie z dokumentu bufora"));
				}
			}
			// Runs for every non-address path, foreign orders included, so those documents still
			// receive report and extension operations.
			this.LoadReportOperations(dataXPath, operations);
			this.LoadExtensionOperations(dataXPath, operations);
		}
		else
		{
			// Address-field paths carry just this operation, which CanExecuteOperation enables
			// when the contractor id is above zero.
			operations.Add(new DataOperation(dataXPath, HMBaseDocumentDataOperationsServiceWithGUI.ContractorDeliveryAddresses));
		}
	}

	/// <summary>
	/// Module1.Dekretacje takes the base id first and the document id second, the reverse of this
	/// method's parameter order.
	/// </summary>
	protected void OpenAccountAssignments(uint documentId, ushort wBaseId)
	{
		Module1.Dekretacje(wBaseId, documentId);
	}

	/// <summary>
	/// Passes the document id and base id to Module1.FmDlgPrintDocument in that order.
	/// </summary>
	protected void OpenPrintDocumentSubMenu(uint docId, ushort wBaseId)
	{
		Module1.FmDlgPrintDocument(docId, wBaseId);
	}

	protected void OpenCancelDocument(uint docId, ushort wBaseId)
	{
		Module1.FmDlgAnulujDokument(docId, wBaseId);
	}

	/// <summary>
	/// Like OpenAccountAssignments, the arguments to Module1.Rekord are reversed: base first, then
	/// document id.
	/// </summary>
	protected void ShowRecordForm(uint docId, ushort wBase)
	{
		Module1.Rekord(wBase, docId);
	}

	/// <summary>
	/// Chooses a fixed report id for each of the four document data names and forwards it to the
	/// overload that takes the id. Any other document name adds no report operations.
	/// </summary>
	protected void LoadReportOperations(string dataXPath, List<DataOperation> operations)
	{
		string documentDataName = this._DocumentAllocator.GetDocumentDataName(dataXPath);
		ushort reportId;
		if (documentDataName.Equals("SaleDocument"))
		{
			reportId = 12651;
		}
		else if (documentDataName.Equals("ForeignOrderDocument"))
		{
			reportId = 12652;
		}
		else if (documentDataName.Equals("InventoryDocument"))
		{
			reportId = 12653;
		}
		else
		{
			if (!documentDataName.Equals("PurchaseDocument"))
			{
				return;
			}
			reportId = 12654;
		}
		this.LoadReportOperations(reportId, dataXPath, operations);
	}

	/// <summary>
	/// Extension UI checks are routed by document type: sale documents use the sale check, foreign
	/// orders the order check, and every other type returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected override bool CommandUIExtensionContextMenu(string dataXPath, int key, uint id)
	{
		string documentDataName = this._DocumentAllocator.GetDocumentDataName(dataXPath);
		if (documentDataName.Equals("SaleDocument"))
		{
			return Module1.WPFSaleCommandUI(key, id);
		}
		// The && short-circuits, so the order check runs only for foreign order documents.
		return documentDataName.Equals("ForeignOrderDocument") && Module1.WPFOrderCommandUI(key, id);
	}

	/// <summary>
	/// Runs the extension command for sale or foreign order documents. Other document types do
	/// nothing, matching the UI check above.
	/// </summary>
	protected override void CommandExtensionContextMenu(string dataXPath, int key, uint id)
	{
		string documentDataName = this._DocumentAllocator.GetDocumentDataName(dataXPath);
		if (documentDataName.Equals("SaleDocument"))
		{
			Module1.WPFSaleCommand(key, id);
			return;
		}
		if (documentDataName.Equals("ForeignOrderDocument"))
		{
			Module1.WPFOrderCommand(key, id);
		}
	}

	/// <summary>
	/// Reads ContractorId as an int and converts it to uint with an unchecked cast, so a value of
	/// -1 becomes 4294967295.
	/// </summary>
	private uint GetContractorId(string dataName, object data)
	{
		return (uint)(int)this._DataToValuesService.GetValueByXPath(data, new object[]
		{
			dataName,
			"ContractorId"
		}.Join<object>(), typeof(int));
	}

	/// <summary>
	/// Standard dispose split: true releases managed resources, which in turn release unmanaged
	/// ones, while false releases only unmanaged ones. Both paths end in ReleaseUnmanagedResources.
	/// </summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (!disposing)
		{
			this.ReleaseUnmanagedResources();
			return;
		}
		this.DisposeManagedResources();
	}

	/// <summary>
	/// Calls Dispose(true) and then suppresses finalization, since cleanup has already run.
	/// </summary>
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Managed cleanup ends by running the unmanaged release as well.
	/// </summary>
	private void DisposeManagedResources()
	{
		this.ReleaseUnmanagedResources();
	}

	private void ReleaseUnmanagedResources()
	{
	}

	private IDataToValuesService _DataToValuesService;

	private IDocumentTypeRepository _DocumentTypeRepository;

	private ICancelDocWithGuiService _CancelDocService;

	private IMainDataOperationsService _MainDataOperationService;

	private IWorkParametersRepository _WorkParametersRepository;

	private IAppSettingsProvider _AppSettingsProvider;

	private IDocumentAllocator _DocumentAllocator;

	public static string PrintDocument = "PrintDocument";

	public static string PrintDocumentSubMenuClassic = "PrintDocumentSubMenuClassic";

	public static string ContractorDeliveryAddresses = "ContractorDeliveryAddresses";

	public static string DocumentAddressField = "AddressName";

	public static string DocumentReceiverAddressField = "ReceiverAddressName";
}

public class HMSaleDocumentCommonDataOperationsServiceWithGUI : HMBaseDocumentDataOperationsServiceWithGUI
{
	public HMSaleDocumentCommonDataOperationsServiceWithGUI(IDataToValuesService dataToValuesService, IDocumentTypeRepository documentTypeRepository, ICancelDocWithGuiService cancelDocumentService, IMainDataOperationsService mainDataOperationService, IWorkParametersRepository workParametersRepository, IAppSettingsProvider appSettingsProvider, IDocumentAllocator documentAllocator, ILoginService loginService) : base(dataToValuesService, documentTypeRepository, cancelDocumentService, mainDataOperationService, workParametersRepository, appSettingsProvider, documentAllocator, loginService)
	{
	}

	/// <summary>
	/// Built on first read; after that the same list instance is returned, so a caller that
	/// modifies it changes it for everyone. It holds the document root path and its receiver
	/// address path, and the second path takes the address branch of LoadCachedOperations.
	/// </summary>
	public static List<string> DataXPaths
	{
		get
		{
			if (HMSaleDocumentCommonDataOperationsServiceWithGUI._DataXPaths == null)
			{
				HMSaleDocumentCommonDataOperationsServiceWithGUI._DataXPaths = new List<string>();
				HMSaleDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"SaleDocument"
				}.JoinWithRoot<object>());
				HMSaleDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"SaleDocument",
					HMBaseDocumentDataOperationsServiceWithGUI.DocumentReceiverAddressField
				}.JoinWithRoot<object>());
			}
			return HMSaleDocumentCommonDataOperationsServiceWithGUI._DataXPaths;
		}
	}

	private static List<string> _DataXPaths;
}

public class HMForeignOrderDocumentCommonDataOperationsServiceWithGUI : HMBaseDocumentDataOperationsServiceWithGUI
{
	public HMForeignOrderDocumentCommonDataOperationsServiceWithGUI(IDataToValuesService dataToValuesService, IDocumentTypeRepository documentTypeRepository, ICancelDocWithGuiService cancelDocumentService, IMainDataOperationsService mainDataOperationService, IWorkParametersRepository workParametersRepository, IAppSettingsProvider appSettingsProvider, IDocumentAllocator documentAllocator, ILoginService loginService) : base(dataToValuesService, documentTypeRepository, cancelDocumentService, mainDataOperationService, workParametersRepository, appSettingsProvider, documentAllocator, loginService)
	{
	}

	/// <summary>
	/// Same lazy pattern for foreign orders: the document root path plus its receiver address path.
	/// </summary>
	public static List<string> DataXPaths
	{
		get
		{
			if (HMForeignOrderDocumentCommonDataOperationsServiceWithGUI._DataXPaths == null)
			{
				HMForeignOrderDocumentCommonDataOperationsServiceWithGUI._DataXPaths = new List<string>();
				HMForeignOrderDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"ForeignOrderDocument"
				}.JoinWithRoot<object>());
				HMForeignOrderDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"ForeignOrderDocument",
					HMBaseDocumentDataOperationsServiceWithGUI.DocumentReceiverAddressField
				}.JoinWithRoot<object>());
			}
			return HMForeignOrderDocumentCommonDataOperationsServiceWithGUI._DataXPaths;
		}
	}

	private static List<string> _DataXPaths;
}

public class HMInventoryDocumentCommonDataOperationsServiceWithGUI : HMBaseDocumentDataOperationsServiceWithGUI
{
	public HMInventoryDocumentCommonDataOperationsServiceWithGUI(IDataToValuesService dataToValuesService, IDocumentTypeRepository documentTypeRepository, ICancelDocWithGuiService cancelDocumentService, IMainDataOperationsService mainDataOperationService, IWorkParametersRepository workParametersRepository, IAppSettingsProvider appSettingsProvider, IDocumentAllocator documentAllocator, ILoginService loginService) : base(dataToValuesService, documentTypeRepository, cancelDocumentService, mainDataOperationService, workParametersRepository, appSettingsProvider, documentAllocator, loginService)
	{
	}

	/// <summary>
	/// Inventory registers AddressName rather than ReceiverAddressName, and that field also takes
	/// the address branch in LoadCachedOperations.
	/// </summary>
	public static List<string> DataXPaths
	{
		get
		{
			if (HMInventoryDocumentCommonDataOperationsServiceWithGUI._DataXPaths == null)
			{
				HMInventoryDocumentCommonDataOperationsServiceWithGUI._DataXPaths = new List<string>();
				HMInventoryDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"InventoryDocument"
				}.JoinWithRoot<object>());
				HMInventoryDocumentCommonDataOperationsServiceWithGUI._DataXPaths.Add(new object[]
				{
					"InventoryDocument",
					HMBaseDocumentDataOperationsServiceWithGUI.DocumentAddressField
				}.JoinWithRoot<object>());
			}
			return HMInventoryDocumentCommonDataOperationsServiceWithGUI._DataXPaths;
		}
	}

	private static List<string> _DataXPaths;
}
