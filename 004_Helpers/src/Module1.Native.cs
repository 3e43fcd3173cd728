/*
 * Gathers into Module1 the declarations through which managed code calls native routines, the
 * static globals both sides share, and four small managed helpers. Three helpers follow one
 * convention: a native holder stores a GCHandle to a managed object in its first 32-bit word, and
 * the helper turns that word back into the object. It then narrows the object with as, so a target
 * of another type gives null rather than an exception. The fourth helper, rbu, turns an IResult
 * into an integer status of 1 or 0 and shows any error itself. The globals are static, so every
 * caller in the process reads and changes the same values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Controls;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using Sage.PL.Charts;
using Unity;

/// <summary>
/// Native functions and globals of the application that the bridge calls, and the few managed
/// helpers that read the managed objects native structures hold.
/// </summary>
internal partial class Module1
{
	/// <summary>
	/// Each extern here carries MethodImplOptions.Unmanaged, so its body is native code rather than
	/// IL. PreserveSig keeps the native return value as it is, without turning failure codes into
	/// exceptions. SuppressUnmanagedCodeSecurity skips the security stack walk on every call. The @
	/// only lets the keyword new serve as the member name.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* ltg(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int AmIsLoggedFirm();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* GetAmFirma();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wze(int p0);

	/// <summary>
	/// The result is a raw native pointer that the garbage collector does not track, so it stays
	/// usable only as long as the native side keeps the record alive.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe CDkMainTbl* GetDocument(uint p0, ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wxg(CDkMainTbl* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int KasOrGusDataValidation(int p0);

	/// <summary>
	/// The return crosses as one byte (U1), so any nonzero byte reads as true; reading it as a
	/// four-byte value would take in whatever sits in the upper three bytes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool SAGE_WPF_UNSAFE_STATE();

	/// <summary>
	/// These two queries return a plain native int rather than a bool, so callers compare it
	/// explicitly; no marshalling turns it into true or false.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CzyTowarJestElementem(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int CzyTowarJestSkladnikiemReceptury(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Dekretacje(ushort p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void Rekord(ushort p0, uint p1);

	/// <summary>
	/// The Fm entries all take a uint first argument and return void, so nothing comes back to
	/// managed code from them.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmDlgAnulujDokument(uint p0, ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmDlgPrintDocument(uint p0, ushort p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmKartotekaDW(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmKartotekaRZ(uint p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmKartotekaTW(uint p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmKartotekaZL(uint p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FmOknoRecepturyTW(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InfoDosTw(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InfoTwStanyMinMaxX(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InfoTwUpIlX(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InfoTwUpustX(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void KodyObceTWX(uint p0);

	/// <summary>
	/// The three record types are opaque fixed-size structs with no declared fields, so managed
	/// code can only pass these pointers through and never reads the records here.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int pgl(CHMCompany* p0, CHMAddress* p1, CHMBankAccount* p2, int p3, int p4, int p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrCopy(std.exception_ptr* p0, std.exception_ptr* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrDestroy(std.exception_ptr* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void onr(aie* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ons(aie* p0, aie* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void mri(std.vx* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void mxi(WPFPaneView* p0, WPFPaneView* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void xvb(WPFPaneView* p0, WPFPaneView* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void pdc(WPFPaneView* p0, WPFPaneView* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void xyn(WPFSettingsView* p0, WPFSettingsView* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oov(WPFSettingsView* p0, WPFSettingsView* p1);

	/// <summary>
	/// This overload shares its name with a declaration of different parameter types, and the C#
	/// compiler picks one by argument types. Passing a uint here instead of a WPFSettingsView*
	/// therefore selects a different native routine.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oov(uint p0, WPFSettingsView* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oop(uint p0, WPFMenuItemExt* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ooq(uint p0, WPFCardIndexMenuItemExt* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oow(WPFSettingsView* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void orx(std.ail* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void osb(std.aik* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void osf(std.yp* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void osi(std.aij* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ose();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void otc();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oua(std.ail* p0, uint p1, WPFCardIndexMenuItemExt* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oue(std.aik* p0, uint p1, WPFMenuItemExt* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void oui(std.aij* p0, uint p1, WPFSettingsView* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ouq(WPFCardIndexMenuItemExt* p0, WPFCardIndexMenuItemExt* p1, std.ait* p2);

	/// <summary>
	/// Each of ouq, our and ous comes in two forms: a pointer pair or an int pair, both followed by
	/// an allocator pointer. Changing an argument from int to pointer silently switches which
	/// native routine runs.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ouq(int p0, int p1, std.ait* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void our(WPFMenuItemExt* p0, WPFMenuItemExt* p1, std.aiv* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void our(int p0, int p1, std.aiv* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ous(WPFPaneView* p0, WPFPaneView* p1, std.aip* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ous(int p0, int p1, std.aip* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void peb(CLRHMF.HMUser* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wdb(XFactoryWrapper* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void pge();

	/// <summary>
	/// The bool crosses as a single byte (U1), matching a one-byte native bool rather than a
	/// four-byte one.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void pie([MarshalAs(UnmanagedType.U1)] bool p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* wuw(ATL.hl* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wvb(ATL.er* p0, ATL.er* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wyx(CControlObject* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wyz(CMainFrame* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wza(CMainFrame* p0, IMenuBarWrapper* p1);

	/// <summary>
	/// The result has the same pointer type as the first argument; nvz, nxv and onp below repeat
	/// this shape.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LegacyMenuBarWrapper* wzb(LegacyMenuBarWrapper* p0, HMENU__* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wzc(LegacyStatusBar* p0, CMainFrame* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void wzd(LegacyLeftNavigationPanel* p0, CMainFrame* p1);

	/// <summary>
	/// A managed IUnityContainer reference goes straight into native code beside a native pointer,
	/// and a pointer of that same native type comes back. The menu bar and status bar hosts use the
	/// same shape.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe WPFLeftNavigationPanel* nvz(WPFLeftNavigationPanel* p0, IUnityContainer p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe WPFMenuBar* nxv(WPFMenuBar* p0, IUnityContainer p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe WPFStatusBar* onp(WPFStatusBar* p0, IUnityContainer p1);

	/// <summary>
	/// The string and bool are passed by ref, so the native routine can replace the caller's string
	/// reference and flag. Callers must pass assignable variables and read them again after the
	/// call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void phm(uint p0, IElement p1, ref string p2, ref bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void pho(uint p0, uint p1, DataChangeType p2);

	/// <summary>
	/// qmk, qmn and qmm all have the sender-and-arguments shape of an event handler. The first two
	/// hand a SaveChartDataResult back to the caller, while qmm returns nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe SaveChartDataResult qmk(object p0, ChartDataEventArgs p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe SaveChartDataResult qmn(object p0, ChartDataEventArgs p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void qmm(object p0, ChartDataEventArgs p1);

	/// <summary>
	/// Each of these three is a 16-byte native GUID struct held in managed static storage. Taking
	/// its address therefore needs a fixed statement, because the field can move.
	/// </summary>
	internal static _GUID GUID_NULL;

	internal static _GUID cys;

	internal static _GUID cyq;

	/// <summary>
	/// A positive value forces the old card index of goods.
	/// </summary>
	internal static int esf;

	/// <summary>
	/// A positive value forces the old card index of contractors.
	/// </summary>
	internal static int ese;

	internal static int fdq;

	internal static int fdr;

	/// <summary>
	/// The stored catalog and dictionary arrays released by pgz: catalog strings, ids, names,
	/// descriptions and their count.
	/// </summary>
	internal static unsafe sbyte** fdw;

	/// <summary>
	/// Unlike the neighbouring sbyte** arrays of strings, this one points to 32-bit unsigned
	/// values.
	/// </summary>
	internal static unsafe uint* fdv;

	internal static unsafe sbyte** fdu;

	internal static unsafe sbyte** fdt;

	internal static int fds;

	/// <summary>
	/// The container of the bootstrapper whose handle the native wrapper holds in its first word;
	/// null when the wrapper holds none.
	/// </summary>
	internal static unsafe IUnityContainer mnp(HMBootstrapperWrapper* self)
	{
		// Both guards matter. A null self would fault on the read, and a zero first word would
		// make the GCHandle conversion throw InvalidOperationException, so either case returns
		// null instead. The word is read as a 32-bit int, so the handle must fit in 32 bits, as it
		// does in a 32-bit process.
		if (self == null || *(int*)self == 0)
		{
			return null;
		}
		// The explicit conversion from IntPtr rebuilds the GCHandle without freeing it, so the
		// native holder keeps ownership and the handle stays valid for later calls. For example, a
		// first word of 1234 becomes IntPtr 1234 and the handle with that value.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
		// A target of another type makes as yield null, and ?. then returns null instead of
		// throwing. The caller therefore cannot tell a wrongly typed target from an empty holder.
		return (handle.Target as Sage.PL.Forte.Handel.ManagedExtensions.Application.HMBootstrapperBase)?.Container;
	}

	/// <summary>
	/// Prepares the wrapped bootstrapper for a database conversion.
	/// </summary>
	internal static unsafe void mno(HMBootstrapperWrapper* self)
	{
		// Unlike mnp, neither self nor its first word is checked. A null self faults on the read
		// and a zero word makes the conversion throw, so callers must pass a wrapper that already
		// holds a handle. A target of another type is skipped silently through ?..
		GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
		(handle.Target as Sage.PL.Forte.Handel.ManagedExtensions.Application.HMBootstrapperBase)?.InitConversion();
	}

	/// <summary>
	/// The control the native holder keeps as a handle in its first word.
	/// </summary>
	internal static unsafe Control nxy(aab* self)
	{
		// This uses the same first-word convention without any guard. Self must be non-null and
		// its first word nonzero, or the read or the conversion fails before any control is
		// returned.
		GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
		// Control here resolves to System.Windows.Controls.Control, so any other target, a Windows
		// Forms control included, gives null.
		return handle.Target as Control;
	}

	/// <summary>
	/// 1 for a successful result; a failed one shows its message and gives 0.
	/// </summary>
	internal static int rbu(IResult result)
	{
		// A null result counts as success; only a non-null result with Error set takes the failure
		// path. For example, rbu(null) is 1 and a result with Error false is 1. A result with
		// Error true shows its Message and gives 0.
		if (result != null && result.Error)
		{
			// The Windows Forms message box is modal, so the call blocks the calling thread until
			// the user presses OK. It uses a fixed caption, an OK button and the Hand icon.
			System.Windows.Forms.MessageBox.Show(result.Message, "Błąd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			return 0;
		}
		return 1;
	}
}
