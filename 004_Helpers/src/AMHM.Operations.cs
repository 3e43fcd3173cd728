using Lorvomex.Common.Defs;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Handel.Interfaces.HmfInterop;
using System.Collections.Generic;

public partial class HMFormHelper
{
	/// <summary>
	/// Adds the report operations of one report list, in the form's toolbar.
	/// </summary>
	protected void LoadReportOperations(ushort reportId, string dataXPath, List<DataOperation> operations)
	{
		string xpath = new object[]
		{
			"Form",
			"Toolbar",
			MetadataConstHelper.ReportOperations
		}.Join<object>();
		foreach (KeyValuePair<string, ReportInfo> report in this._ReportOperations)
		{
			if (report.Value.ReportId == reportId)
			{
				operations.Add(new UIDataOperationExt(dataXPath, report.Key, report.Value.Caption, "", xpath, MetadataConstHelper.Tags));
			}
		}
	}

	/// <summary>
	/// Adds the commands that modules registered for the form's data with the view registrar, as
	/// operations named by the menu prefix and the command's key, under the main operations.
	/// </summary>
	protected void LoadExtensionOperations(string dataXPath, List<DataOperation> operations)
	{
		WPFViewRegistrar registrar = FServiceLocator.GetInstance<IHmfViewRegistry>() as WPFViewRegistrar;
		if (registrar == null)
		{
			return;
		}
		string dataName = new object[] { dataXPath }.JoinWithRoot<object>().TrimStart('/').Split('/')[0];
		string xpath = new object[]
		{
			"Form",
			"Toolbar",
			MetadataConstHelper.MainOperations
		}.Join<object>();
		foreach (bool infoMenu in new bool[] { false, true })
		{
			string prefix = infoMenu ? MetadataConstHelper.ExtensionInfoMenuOperation : MetadataConstHelper.ExtensionContextMenuOperation;
			foreach (KeyValuePair<int, string> entry in registrar.GetMenuEntries(dataName, infoMenu))
			{
				string name = prefix + entry.Key;
				this._ExtensionOperations[name] = entry.Key;
				operations.Add(new UIDataOperationExt(dataXPath, name, entry.Value, "", xpath, MetadataConstHelper.Tags) { DisplayOrder = 100 + entry.Key });
			}
		}
	}
}

public abstract partial class HMBaseDocumentDataOperationsServiceWithGUI
{
	/// <summary>
	/// Runs the chosen operation for the document in the "Id" parameter, through the native form
	/// of that document kind; an operation the form handles itself gives an unsuccessful result.
	/// </summary>
	public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
	{
		int id = 0;
		if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("Id"))
		{
			id = (int)operationArgs.OperationParams["Id"];
		}
		string name = operationArgs.OperationName;
		if (this.IsExtensionOperation(name))
		{
			this.ExecuteExtensionOperation(operationArgs.DataXPath, name, (uint)id);
			return new OperationResult(operationArgs, true);
		}
		string documentDataName = this._DocumentAllocator.GetDocumentDataName(operationArgs.DataXPath);
		ushort baseId = ushort.Parse(this._DataToValuesService.GetValueByXPath(operationArgs.Data, new object[]
		{
			documentDataName,
			"BaseType"
		}.Join<object>()).ToString());
		if (name.Equals("ShowAccountAssignments"))
		{
			this.OpenAccountAssignments((uint)id, baseId);
		}
		else if (name.Equals(HMBaseDocumentDataOperationsServiceWithGUI.PrintDocumentSubMenuClassic))
		{
			this.OpenPrintDocumentSubMenu((uint)id, baseId);
		}
		else if (name.Equals("CancelDocument"))
		{
			this.OpenCancelDocument((uint)id, baseId);
		}
		else if (name.Equals("RemoveCorrectionItems"))
		{
			this.ShowRecordForm((uint)id, baseId);
		}
		else
		{
			return new OperationResult(operationArgs, false);
		}
		return new OperationResult(operationArgs, true);
	}
}
