/*
 * Data operation services the metadata layer calls for the contractor path and three document
 * paths. The contractor service lists the extension operations from its cached list and enables
 * them only for a positive Id. It hands checks and runs to Module1 contractor calls through the
 * base helper's extension hooks. The document path services share one base that lists cached
 * operations but answers false to every can-execute and execute call. Its subclasses differ only
 * in the data path they publish.
 */
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Operations of the contractor form: the commands modules registered for contractors, enabled
/// for a chosen contractor.
/// </summary>
public class HMContractorDataOperationsService : HMFormHelper, Sage.PL.Common.Metadata.API.Services.IDataOperationsService, IDisposable
{
	/// <summary>
	/// Created on the first read of DataXPaths and then shared by all instances; it holds the
	/// single root-joined "Contractor" path.
	/// </summary>
	private static List<string> _DataXPaths;

	public HMContractorDataOperationsService(ILoginService loginService) : base(loginService)
	{
	}

	public static List<string> DataXPaths
	{
		get
		{
			if (_DataXPaths == null)
			{
				_DataXPaths = new List<string>
				{
					new object[] { "Contractor" }.JoinWithRoot()
				};
			}
			return _DataXPaths;
		}
	}

	/// <summary>
	/// The contractor's cached operations are only extension operations; LoadExtensionOperations
	/// adds none when the view registry is not a WPFViewRegistrar.
	/// </summary>
	protected override void LoadCachedOperations(string dataXPath, List<DataOperation> operations)
	{
		LoadExtensionOperations(dataXPath, operations);
	}

	public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		// A missing Id gives 0, which disables the operation, as does a negative one; only ids
		// above zero reach the per-command check.
		int id = operationArgs.GetParam("Id", 0);
		return new OperationResult(operationArgs, id > 0 && CanExecuteExtensionOperation(operationArgs.DataXPath, operationArgs.OperationName, (uint)id));
	}

	public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		// A name not recognised as an extension operation is reported unsuccessful, and nothing
		// runs.
		if (!IsExtensionOperation(operationArgs.OperationName))
		{
			return new OperationResult(operationArgs, false);
		}
		// No Id check is made here: a missing Id is passed on as 0.
		ExecuteExtensionOperation(operationArgs.DataXPath, operationArgs.OperationName, (uint)operationArgs.GetParam("Id", 0));
		return new OperationResult(operationArgs, true);
	}

	public virtual IList<DataOperation> GetOperations(string dataXPath)
	{
		return GetCachedOperations(dataXPath);
	}

	public virtual DataOperation GetOperation(string dataXPath, string operationName)
	{
		return GetOperations(dataXPath).GetOperationByName(operationName);
	}

	/// <summary>
	/// The bool is marshalled as one byte, 1 for true and 0 for false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected override bool CommandUIExtensionContextMenu(string dataXPath, int key, uint id)
	{
		return Module1.WPFContractorCommandUI(key, id);
	}

	/// <summary>
	/// The data path is ignored; only the command key and the contractor id reach the native call.
	/// </summary>
	protected override void CommandExtensionContextMenu(string dataXPath, int key, uint id)
	{
		Module1.WPFContractorCommand(key, id);
	}

	public void Dispose()
	{
		// Nothing is released; the call only suppresses finalization of this object.
		GC.SuppressFinalize(this);
	}
}

/// <summary>
/// A data path of a document the bridge registers without operations of its own; the document's
/// operations come from its common service. It answers that it runs none.
/// </summary>
public abstract class HMDocumentPathDataOperationsService : HMFormHelper, Sage.PL.Common.Metadata.API.Services.IDataOperationsService
{
	protected HMDocumentPathDataOperationsService(ILoginService loginService) : base(loginService)
	{
	}

	public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		// Every operation is reported as neither executable nor executed, whatever GetOperations
		// lists for the path.
		return new OperationResult(operationArgs, false);
	}

	public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		return new OperationResult(operationArgs, false);
	}

	public virtual IList<DataOperation> GetOperations(string dataXPath)
	{
		return GetCachedOperations(dataXPath);
	}

	public virtual DataOperation GetOperation(string dataXPath, string operationName)
	{
		return GetOperations(dataXPath).GetOperationByName(operationName);
	}
}

/// <summary>
/// The trade document base data path.
/// </summary>
public class HMTradeBaseDocumentDataOperationsServiceWithGUI : HMDocumentPathDataOperationsService
{
	public HMTradeBaseDocumentDataOperationsServiceWithGUI(ILoginService loginService) : base(loginService)
	{
	}

	/// <summary>
	/// Built once when the type initializes, one list per subclass, unlike the contractor list,
	/// which is built on first read.
	/// </summary>
	public static List<string> DataXPaths { get; } = new List<string> { new object[] { "TradeBaseDocument" }.JoinWithRoot() };
}

/// <summary>
/// The sale document data path.
/// </summary>
public class HMSaleDocumentDataOperationsService : HMDocumentPathDataOperationsService
{
	public HMSaleDocumentDataOperationsService(ILoginService loginService) : base(loginService)
	{
	}

	public static List<string> DataXPaths { get; } = new List<string> { new object[] { "SaleDocument" }.JoinWithRoot() };
}

/// <summary>
/// The inventory document data path.
/// </summary>
public class HMInventoryDocumentDataOperationsServiceWithGUI : HMDocumentPathDataOperationsService
{
	public HMInventoryDocumentDataOperationsServiceWithGUI(ILoginService loginService) : base(loginService)
	{
	}

	public static List<string> DataXPaths { get; } = new List<string> { new object[] { "InventoryDocument" }.JoinWithRoot() };
}
