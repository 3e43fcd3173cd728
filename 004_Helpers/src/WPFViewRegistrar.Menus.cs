using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sage.PL.Handel.Interfaces.HmfInterop;
using std;

/// <summary>
/// Entry layouts kept in the native lists: a context menu entry (WPFMenuItemExt) and a card
/// index entry (WPFCardIndexMenuItemExt) hold the command handle at offset 0, the handle of the
/// caption at 4 and the key at 8, the key being the entry's position in its list; a settings
/// view (WPFSettingsView) holds the handles of the control type, the node and the parent node at
/// 0, 4 and 8.
/// </summary>
internal partial class WPFViewRegistrar
{
	/// <summary>
	/// Returns the owned pane list without transferring ownership.
	/// </summary>
	public unsafe yp* GetContractors()
	{
		return Contractors_;
	}

	public virtual unsafe void AddSettingsView(Type controlType, TreeNode node, TreeNode parentNode)
	{
		aij* settings = Settings_;
		if ((long)settings != 0)
		{
			WPFSettingsView view = default(WPFSettingsView);
			byte* data = (byte*)(&view);
			*(int*)data = (int)(IntPtr)GCHandle.Alloc(controlType);
			*(int*)(data + 4) = (int)(IntPtr)GCHandle.Alloc(node);
			*(int*)(data + 8) = (parentNode != null) ? ((int)(IntPtr)GCHandle.Alloc(parentNode)) : 0;
			Module1.oqw(settings, &view);
		}
	}

	/// <summary>
	/// Appends the command with its caption; a null list (failed allocation) ignores it.
	/// </summary>
	private unsafe void AddContextMenuCommand(aik* menu, MenuCommand command, string name)
	{
		if ((long)menu != 0)
		{
			WPFMenuItemExt item = default(WPFMenuItemExt);
			byte* data = (byte*)(&item);
			Module1.oql((air*)data, command);
			*(int*)(data + 4) = (int)(IntPtr)GCHandle.Alloc(name);
			*(int*)(data + 8) = (int)Module1.opx(menu);
			Module1.oqb(menu, &item);
		}
	}

	private unsafe void AddCardIndexContextMenuCommand(ail* menu, CardIndexMenuCommand command, string name)
	{
		if ((long)menu != 0)
		{
			WPFCardIndexMenuItemExt item = default(WPFCardIndexMenuItemExt);
			byte* data = (byte*)(&item);
			Module1.oqi((aiq*)data, command);
			*(int*)(data + 4) = (int)(IntPtr)GCHandle.Alloc(name);
			*(int*)(data + 8) = (int)Module1.opo(menu);
			Module1.ops(menu, &item);
		}
	}

	/// <summary>
	/// Runs (or with test only asks) the command registered under key for the record id; an
	/// unknown key or a null list gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool ContextMenuCommand(aik* menu, int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		if ((long)menu == 0)
		{
			return false;
		}
		WPFMenuItemExt* last = Module1.opy(menu);
		for (WPFMenuItemExt* item = Module1.opz(menu); item != last; item = (WPFMenuItemExt*)((byte*)item + 12))
		{
			if (*(int*)((byte*)item + 8) == key)
			{
				MenuCommand command = Module1.oqj((air*)item);
				return command != null && command(id, test);
			}
		}
		return false;
	}

	/// <summary>
	/// As the context menu form, with the ids selected in the card index handed to the command.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	private unsafe bool ContextMenuCommand(ail* menu, int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		if ((long)menu == 0)
		{
			return false;
		}
		WPFCardIndexMenuItemExt* last = Module1.opp(menu);
		for (WPFCardIndexMenuItemExt* item = Module1.opq(menu); item != last; item = (WPFCardIndexMenuItemExt*)((byte*)item + 12))
		{
			if (*(int*)((byte*)item + 8) == key)
			{
				CardIndexMenuCommand command = Module1.oqg((aiq*)item);
				List<uint> selected = new List<uint>();
				if ((long)ids != 0)
				{
					uint count = (uint)((*(int*)((byte*)ids + 4) - *(int*)ids) / 4);
					for (uint i = 0; i < count; i++)
					{
						selected.Add(*Module1.xtz(ids, i));
					}
				}
				return command != null && command(id, selected, test);
			}
		}
		return false;
	}

	/// <summary>
	/// The keys and captions of the context menu (or with infoMenu, the info menu) registered for
	/// a form's data: the product, a sale document, a foreign order or a contractor.
	/// </summary>
	internal unsafe List<KeyValuePair<int, string>> GetMenuEntries(string dataName, bool infoMenu)
	{
		List<KeyValuePair<int, string>> entries = new List<KeyValuePair<int, string>>();
		aik* menu = null;
		if (dataName == "Product")
		{
			menu = infoMenu ? ProductInfoMenu_ : ProductMenu_;
		}
		else if (!infoMenu && dataName == "SaleDocument")
		{
			menu = SaleMenu_;
		}
		else if (!infoMenu && dataName == "ForeignOrderDocument")
		{
			menu = OrderMenu_;
		}
		else if (!infoMenu && dataName == "Contractor")
		{
			menu = ContractorMenu_;
		}
		if ((long)menu != 0)
		{
			WPFMenuItemExt* last = Module1.opy(menu);
			for (WPFMenuItemExt* item = Module1.opz(menu); item != last; item = (WPFMenuItemExt*)((byte*)item + 12))
			{
				string caption = (string)GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)item + 4))).Target;
				entries.Add(new KeyValuePair<int, string>(*(int*)((byte*)item + 8), caption));
			}
		}
		return entries;
	}
}
