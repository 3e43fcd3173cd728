using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// MFC module state; the application pointer is read at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AFX_MODULE_STATE
{
}

/// <summary>
/// The native application object.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CAMMainApp
{
}

/// <summary>
/// Native holder of the managed bootstrapper.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HMBootstrapperWrapper
{
}

/// <summary>
/// Native holder of the automation factory.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct XFactoryWrapper
{
}

/// <summary>
/// Native base of hosted control objects.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CControlObject
{
}

/// <summary>
/// Native table view hosting a WPF control; the control holder is at offset 164.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 168)]
[NativeCppClass]
internal struct CWpfTblView
{
}

/// <summary>
/// Native settings page; the hosted view is at offset 160 and the state at 172.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 176)]
[NativeCppClass]
internal struct CWpfUstawienia
{
}

/// <summary>
/// Native translation record; data at offset 0 and the id at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CTblTranslation
{
}

/// <summary>
/// Native holder of a managed control.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct aab
{
}

/// <summary>
/// Pane entry: two strings and two ints, the sort key at offset 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct WPFPaneView
{
}

/// <summary>
/// Settings view entry.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct WPFSettingsView
{
}

/// <summary>
/// Native menu item.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct WPFMenuItem
{
}

/// <summary>
/// Context menu entry.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct WPFMenuItemExt
{
}

/// <summary>
/// Card index context menu entry.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct WPFCardIndexMenuItemExt
{
}

/// <summary>
/// Card index menu item; its fields are read up to offset 42.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 46)]
[NativeCppClass]
public struct CardIndexMenuItem
{
}

/// <summary>
/// Native document record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CDkMainTbl
{
}

/// <summary>
/// Native company record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CHMCompany
{
}

/// <summary>
/// Native address record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CHMAddress
{
}

/// <summary>
/// Native bank account record.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CHMBankAccount
{
}

/// <summary>
/// Native database connection.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CDatabase
{
}

/// <summary>
/// Native database connection of the application; starts with a CDatabase.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CAmDatabase
{
}

/// <summary>
/// Native main frame; the menu handle is read at offset 136.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 140)]
[NativeCppClass]
internal struct CMainFrame
{
}

/// <summary>
/// Native menu handle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HMENU__
{
}

/// <summary>
/// Native host of the WPF navigation panel.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct WPFLeftNavigationPanel
{
}

/// <summary>
/// Native host of the WPF menu bar.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct WPFMenuBar
{
}

/// <summary>
/// Native host of the WPF status bar.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct WPFStatusBar
{
}

/// <summary>
/// Native menu bar interface.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct IMenuBarWrapper
{
}

/// <summary>
/// Native wrapper of the classic menu.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct LegacyMenuBarWrapper
{
}

/// <summary>
/// Native classic navigation panel.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct LegacyLeftNavigationPanel
{
}

/// <summary>
/// Native classic status bar.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct LegacyStatusBar
{
}

/// <summary>
/// Native handler of MDI child creation.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct MDIChildCreationStateHandler
{
}

/// <summary>
/// Native handler of company state changes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CompanyStateChangeHandler
{
}

/// <summary>
/// Native handler of connection state changes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct SageConnectStateChangedHandler
{
}

/// <summary>
/// Native GUID.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
}

namespace ATL
{
	/// <summary>
	/// Native string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct er
	{
	}

	/// <summary>
	/// Native simple string.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct hl
	{
	}
}

namespace CLRHMF
{
	/// <summary>
	/// Native user record.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	[NativeCppClass]
	internal struct HMUser
	{
	}
}

namespace std
{
	/// <summary>
	/// Vector of ids: first, last and capacity end.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct uv
	{
	}

	/// <summary>
	/// Vector of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct yp
	{
	}

	/// <summary>
	/// Vector storage of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct yq
	{
	}

	/// <summary>
	/// Vector storage base of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct yr
	{
	}

	/// <summary>
	/// Vector storage of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct ys
	{
	}

	/// <summary>
	/// Vector.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct yz
	{
	}

	/// <summary>
	/// Vector of menu items.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct wi
	{
	}

	/// <summary>
	/// Vector of operations.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct vx
	{
	}

	/// <summary>
	/// Vector of settings views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct aij
	{
	}

	/// <summary>
	/// Vector of context menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct aik
	{
	}

	/// <summary>
	/// Vector of card index menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct ail
	{
	}

	/// <summary>
	/// Vector storage of card index menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct ais
	{
	}

	/// <summary>
	/// Vector storage of context menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct aiu
	{
	}

	/// <summary>
	/// Vector storage of settings views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct aiy
	{
	}

	/// <summary>
	/// Vector of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct ajk
	{
	}

	/// <summary>
	/// Vector of settings views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	internal struct ajo
	{
	}

	/// <summary>
	/// Iterator over pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct aim
	{
	}

	/// <summary>
	/// Handle of a card index menu command.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct aiq
	{
	}

	/// <summary>
	/// Handle of a menu command.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	internal struct air
	{
	}

	/// <summary>
	/// Pair of pane view pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	internal struct ajp
	{
	}

	/// <summary>
	/// Pane order predicate.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct ain
	{
	}

	/// <summary>
	/// Allocator of pane views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aip
	{
	}

	/// <summary>
	/// Allocator of card index menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct ait
	{
	}

	/// <summary>
	/// Allocator of context menu entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aiv
	{
	}

	/// <summary>
	/// Allocator of settings views.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aix
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aiz
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aja
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct ajb
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct ajc
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct ajd
	{
	}

	/// <summary>
	/// Allocator.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct aje
	{
	}

	/// <summary>
	/// Iterator category tag.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 1)]
	[NativeCppClass]
	internal struct _General_ptr_iterator_tag
	{
	}
}
