/*
 * Bridges commands from the native MFC side to WPF views and manipulates raw native container
 * memory from managed code. Each command entry point gets the application object from the MFC
 * module state, gets a Unity container through its bootstrapper wrapper, and resolves the view
 * registry as a WPFViewRegistrar. It then forwards the key, the id and any id list, plus a test
 * flag that the UI variants set to true and the plain variants set to false. The remaining helpers
 * read and write three-pointer containers (first, last, end of storage at offsets 0, 4 and 8) of
 * 12-, 16- and 28-byte elements. They also keep managed command objects alive through GCHandles
 * stored in native slots.
 */
using ATL;
using Sage.PL.Handel.Interfaces.HmfInterop;
using std;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Unity;
using Unity.Resolution;

internal partial class Module1 {
    /// <summary>
    /// Native predicate over an hl pointer; opm calls it on a pane view and on the address four
    /// bytes into it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool wvj(hl* p0);

    /// <summary>
    /// Returns the bootstrapper wrapper owned by the application; the command methods pass it to
    /// mnp to get the Unity container.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HMBootstrapperWrapper* wvs(CAMMainApp* p0);

    /// <summary>
    /// MFC module-state accessor; the command methods read the application pointer stored four
    /// bytes into the returned structure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MODULE_STATE* AfxGetModuleState();

    /// <summary>
    /// Runs the inventory card-index command for real (test false) and discards the result.
    /// </summary>
    internal static unsafe void WPFInventoryDocumentCardIndexCommand(int key, uint id, uv* ids) {
        WPFInventoryDocumentCardIndexCommand(key, id, ids, false);
    }

    /// <summary>
    /// UI variant: asks the registrar with test set to true and passes its answer back to the
    /// caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFInventoryDocumentCardIndexCommandUI(int key, uint id, uv* ids) {
        return WPFInventoryDocumentCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Resolves the view registrar and forwards to its payment card-index command. Returns false
    /// whenever any link in the chain is missing: no application, no container, or a registry that
    /// is not a WPFViewRegistrar.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFPaymentDocumentCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        // Application pointer taken from offset 4 of the module state; a null here makes the
        // method return false without touching Unity.
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                // An empty override array makes Resolve use the container's registration
                // unchanged.
                ResolverOverride[] overrides = new ResolverOverride[0];
                // The as cast yields null when the registered IHmfViewRegistry is some other
                // implementation, which leads to the false return below.
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.PaymentDocumentCardIndexCommand(key, id, ids, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Plain variant: executes with test false and ignores whether the registrar handled it.
    /// </summary>
    internal static unsafe void WPFPaymentDocumentCardIndexCommand(int key, uint id, uv* ids) {
        WPFPaymentDocumentCardIndexCommand(key, id, ids, false);
    }

    /// <summary>
    /// Passes test true so the registrar can answer without executing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFPaymentDocumentCardIndexCommandUI(int key, uint id, uv* ids) {
        return WPFPaymentDocumentCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Same lookup chain as the payment command, forwarding to OwnOrderCardIndexCommand; returns
    /// false if the registrar cannot be reached.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFOwnOrderCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                ResolverOverride[] overrides = new ResolverOverride[0];
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.OwnOrderCardIndexCommand(key, id, ids, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Executes the own-order command (test false); the result is dropped.
    /// </summary>
    internal static unsafe void WPFOwnOrderCardIndexCommand(int key, uint id, uv* ids) {
        WPFOwnOrderCardIndexCommand(key, id, ids, false);
    }

    /// <summary>
    /// Test query for the own-order command; returns the registrar's answer, or false if
    /// unresolved.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFOwnOrderCardIndexCommandUI(int key, uint id, uv* ids) {
        return WPFOwnOrderCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Same resolution chain, forwarding to ForeignOrderCardIndexCommand with the caller's test
    /// flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFForeignOrderCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                ResolverOverride[] overrides = new ResolverOverride[0];
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.ForeignOrderCardIndexCommand(key, id, ids, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Executes the foreign-order command and drops the result.
    /// </summary>
    internal static unsafe void WPFForeignOrderCardIndexCommand(int key, uint id, uv* ids) {
        WPFForeignOrderCardIndexCommand(key, id, ids, false);
    }

    /// <summary>
    /// Test query for the foreign-order command.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFForeignOrderCardIndexCommandUI(int key, uint id, uv* ids) {
        return WPFForeignOrderCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Same resolution chain, forwarding to CommissionCardIndexCommand; false when the application,
    /// container or registrar is absent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFCommissionCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                ResolverOverride[] overrides = new ResolverOverride[0];
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.CommissionCardIndexCommand(key, id, ids, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Executes the commission command with test false.
    /// </summary>
    internal static unsafe void WPFCommissionCardIndexCommand(int key, uint id, uv* ids) {
        WPFCommissionCardIndexCommand(key, id, ids, false);
    }

    /// <summary>
    /// Test query for the commission command.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool WPFCommissionCardIndexCommandUI(int key, uint id, uv* ids) {
        return WPFCommissionCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Shared worker for WPFOrderCommand and WPFOrderCommandUI; unlike the card-index commands, it
    /// carries no id list.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool oph(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                ResolverOverride[] overrides = new ResolverOverride[0];
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.OrderCommand(key, id, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Executes the order command; the boolean from oph is ignored.
    /// </summary>
    internal static void WPFOrderCommand(int key, uint id) {
        oph(key, id, false);
    }

    /// <summary>
    /// Returns oph's answer for the order command in test mode.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool WPFOrderCommandUI(int key, uint id) {
        return oph(key, id, true);
    }

    /// <summary>
    /// Shared worker for the sale command pair; it follows the same resolve-and-forward chain as
    /// oph but calls SaleCommand.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool opi(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test) {
        WPFViewRegistrar view_registrar;
        IUnityContainer iunityContainer;
        CAMMainApp* app = *(CAMMainApp**)((nint)AfxGetModuleState() + 4);
        if (app != null) {
            iunityContainer = mnp(wvs(app));
            if (null != iunityContainer) {
                ResolverOverride[] overrides = new ResolverOverride[0];
                view_registrar = iunityContainer.Resolve(typeof(IHmfViewRegistry), null, overrides) as WPFViewRegistrar;
                if (null != view_registrar) {
                    return view_registrar.SaleCommand(key, id, test);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Executes the sale command and ignores the result.
    /// </summary>
    internal static void WPFSaleCommand(int key, uint id) {
        opi(key, id, false);
    }

    /// <summary>
    /// Test query for the sale command.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool WPFSaleCommandUI(int key, uint id) {
        return opi(key, id, true);
    }

    /// <summary>
    /// Returns the int at offset 12 plus 32, truncated to 16 bits, when opm reports 1; otherwise
    /// 47. For example, a stored 3 gives 35.
    /// </summary>
    internal static unsafe ushort opk(WPFPaneView* self) {
        int result;
        if (opm(self) != 0) {
            result = (ushort)(*(int*)((nint)self + 12) + 32);
        }
        else {
            result = 47;
        }
        return (ushort)result;
    }

    /// <summary>
    /// Same test as opk but adds 5280 to the int at offset 12, and yields 0 when opm reports 0. For
    /// example, a stored 3 gives 5283.
    /// </summary>
    internal static unsafe ushort opl(WPFPaneView* self) {
        int result;
        if (opm(self) != 0) {
            result = (ushort)(*(int*)((nint)self + 12) + 5280);
        }
        else {
            result = 0;
        }
        return (ushort)result;
    }

    /// <summary>
    /// Returns 1 only when wvj is false both for the view itself and for the address four bytes in;
    /// if either check is true the result is 0.
    /// </summary>
    internal static unsafe int opm(WPFPaneView* self) {
        int result;
        if (!wvj((hl*)self) && !wvj((hl*)((nint)self + 4))) {
            result = 1;
        }
        else {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Address of the second pointer field, so callers can read or overwrite it in place.
    /// </summary>
    internal static unsafe WPFPaneView** xui(yq* self) {
        return (WPFPaneView**)((nint)self + 4);
    }

    /// <summary>
    /// Reinterprets the container as an aip at the same address; no data moves.
    /// </summary>
    internal static unsafe aip* opn(yq* self) {
        return (aip*)self;
    }

    /// <summary>
    /// Element count: (last - first) / 12. For example, a gap of 36 bytes gives 3 elements.
    /// </summary>
    internal static unsafe uint opo(ail* self) {
        return (uint)((*(int*)((nint)self + 4) - *(int*)self) / 12);
    }

    /// <summary>
    /// Returns the last pointer, one past the final element.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt* opp(ail* self) {
        return *(WPFCardIndexMenuItemExt**)((nint)self + 4);
    }

    /// <summary>
    /// Returns the first pointer, i.e. the start of the elements.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt* opq(ail* self) {
        return *(WPFCardIndexMenuItemExt**)self;
    }

    /// <summary>
    /// Destroys every element in [first, last) via ouq, then sets last back to first. Capacity
    /// (offset 8) is untouched, so the storage stays reserved for reuse.
    /// </summary>
    internal static unsafe void opr(ail* self) {
        ouq(*(WPFCardIndexMenuItemExt**)self, *(WPFCardIndexMenuItemExt**)((nint)self + 4), (ait*)self);
        *(int*)((nint)self + 4) = *(int*)self;
    }

    /// <summary>
    /// Forwards to opt.
    /// </summary>
    internal static unsafe void ops(ail* self, WPFCardIndexMenuItemExt* _Val) {
        opt(self, _Val);
    }

    /// <summary>
    /// Appends one 12-byte element. It constructs it in place when spare capacity exists; otherwise
    /// it hands the insertion point to oua.
    /// </summary>
    internal static unsafe void opt(ail* self, WPFCardIndexMenuItemExt* value) {
        uint last = (uint)(*(int*)((nint)self + 4));
        int hasRoom;
        // No room when the end-of-storage pointer equals last.
        if (*(int*)((nint)self + 8) == (int)last) {
            hasRoom = 0;
        }
        else {
            hasRoom = 1;
        }
        if ((byte)hasRoom != 0) {
            // Constructs the new element at last before advancing last, so last never covers an
            // unconstructed slot.
            ooq(last, value);
            *(int*)((nint)self + 4) += 12;
        }
        else {
            // Full container: oua receives the current last and the value and handles the
            // insertion.
            oua(self, last, value);
        }
    }

    /// <summary>
    /// Forwards to orx.
    /// </summary>
    internal static unsafe void opv(ail* self) {
        orx(self);
    }

    /// <summary>
    /// Sets first, last and end to zero, giving an empty container with no storage; returns self so
    /// it can be chained after allocation.
    /// </summary>
    internal static unsafe ail* opw(ail* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Element count of the menu-item container: (last - first) / 12, the same layout as opo.
    /// </summary>
    internal static unsafe uint opx(aik* self) {
        return (uint)((*(int*)((nint)self + 4) - *(int*)self) / 12);
    }

    /// <summary>
    /// Returns last, one past the final menu item.
    /// </summary>
    internal static unsafe WPFMenuItemExt* opy(aik* self) {
        return *(WPFMenuItemExt**)((nint)self + 4);
    }

    /// <summary>
    /// Returns first.
    /// </summary>
    internal static unsafe WPFMenuItemExt* opz(aik* self) {
        return *(WPFMenuItemExt**)self;
    }

    /// <summary>
    /// Destroys all menu items through our, then collapses last onto first; the allocated capacity
    /// is kept.
    /// </summary>
    internal static unsafe void oqa(aik* self) {
        our(*(WPFMenuItemExt**)self, *(WPFMenuItemExt**)((nint)self + 4), (aiv*)self);
        *(int*)((nint)self + 4) = *(int*)self;
    }

    /// <summary>
    /// Forwards to oqc.
    /// </summary>
    internal static unsafe void oqb(aik* self, WPFMenuItemExt* _Val) {
        oqc(self, _Val);
    }

    /// <summary>
    /// Append for the menu-item container: constructs in place via oop and moves last by 12 when
    /// there is room, otherwise defers to oue.
    /// </summary>
    internal static unsafe void oqc(aik* self, WPFMenuItemExt* value) {
        uint last = (uint)(*(int*)((nint)self + 4));
        int hasRoom;
        // Last equal to end of storage means capacity is exhausted.
        if (*(int*)((nint)self + 8) == (int)last) {
            hasRoom = 0;
        }
        else {
            hasRoom = 1;
        }
        if ((byte)hasRoom != 0) {
            oop(last, value);
            *(int*)((nint)self + 4) += 12;
        }
        else {
            oue(self, last, value);
        }
    }

    /// <summary>
    /// Forwards to osb.
    /// </summary>
    internal static unsafe void oqe(aik* self) {
        osb(self);
    }

    /// <summary>
    /// Zeroes the three pointers of an aik so it starts empty.
    /// </summary>
    internal static unsafe aik* oqf(aik* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Turns the native slot back into the CardIndexMenuCommand it holds: the first four bytes
    /// store a GCHandle value, and the target is cast back.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CardIndexMenuCommand oqg(aiq* self) {
        IntPtr handlePointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handlePointer;
        return (CardIndexMenuCommand)handle.Target;
    }

    /// <summary>
    /// Frees the GCHandle held in the slot, then zeroes the slot so it no longer refers to the
    /// freed handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void oqh(aiq* self) {
        IntPtr handlePointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Copy: allocates a new GCHandle to the same command object as other. The two slots then own
    /// separate handles, so freeing one with oqh leaves the other valid.
    /// </summary>
    [SpecialName]
    internal static unsafe aiq* oqi(aiq* self, aiq* other) {
        IntPtr handlePointer = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handlePointer;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(void**)self = value.ToPointer();
        return self;
    }

    /// <summary>
    /// Stores a fresh GCHandle for command in the slot; the handle keeps the object reachable until
    /// oqh frees it.
    /// </summary>
    internal static unsafe aiq* oqi(aiq* self, CardIndexMenuCommand command) {
        IntPtr value = (IntPtr)GCHandle.Alloc(command);
        *(void**)self = value.ToPointer();
        return self;
    }

    /// <summary>
    /// Same as oqg for the MenuCommand slot type: it reads the handle from the first four bytes and
    /// casts the target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MenuCommand oqj(air* self) {
        IntPtr handlePointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handlePointer;
        return (MenuCommand)handle.Target;
    }

    /// <summary>
    /// Frees the MenuCommand handle and clears the slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void oqk(air* self) {
        IntPtr handlePointer = new IntPtr(*(int*)self);
        GCHandle handle = (GCHandle)handlePointer;
        handle.Free();
        *(int*)self = 0;
    }

    /// <summary>
    /// Copy for MenuCommand slots: a new handle to the same target, so each slot owns and frees its
    /// own handle.
    /// </summary>
    [SpecialName]
    internal static unsafe air* oql(air* self, air* other) {
        IntPtr handlePointer = new IntPtr(*(int*)other);
        IntPtr value;
        GCHandle handle = (GCHandle)handlePointer;
        value = (IntPtr)GCHandle.Alloc(handle.Target);
        *(void**)self = value.ToPointer();
        return self;
    }

    /// <summary>
    /// Wraps command in a new GCHandle stored in the slot.
    /// </summary>
    internal static unsafe air* oql(air* self, MenuCommand command) {
        IntPtr value = (IntPtr)GCHandle.Alloc(command);
        *(void**)self = value.ToPointer();
        return self;
    }

    /// <summary>
    /// Pointer to element _Pos of the uint array whose base is stored at offset 0; it does no range
    /// check, so _Pos must be below the array's count.
    /// </summary>
    internal static unsafe uint* xtz(uv* self, uint _Pos) {
        return *(uint**)self + _Pos;
    }

    internal static unsafe void oqm(wi* self, WPFMenuItem* first, WPFMenuItem* last) {}

    /// <summary>
    /// True when end of storage differs from last, meaning at least one more element fits without
    /// reallocating.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool oqn(wi* self) {
        int result;
        if (*(int*)((nint)self + 8) == *(int*)((nint)self + 4)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Empties a wi by zeroing all three pointers.
    /// </summary>
    internal static unsafe wi* mra(wi* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe void oqo(yp* self, WPFPaneView* first, WPFPaneView* last) {}

    /// <summary>
    /// Indexed access into 16-byte pane views; it calls ose when _Pos is not below the count. For
    /// example, with first and last 48 bytes apart the count is 3, so _Pos 3 reaches ose.
    /// </summary>
    internal static unsafe WPFPaneView* oqp(yp* self, uint _Pos) {
        WPFPaneView* first = *(WPFPaneView**)self;
        if ((uint)(*(int*)((nint)self + 4) - (int)first >> 4) <= _Pos) {
            ose();
        }
        return (WPFPaneView*)((nint)first + ((nint)_Pos << 4));
    }

    /// <summary>
    /// Reports spare capacity: true when end of storage is past last.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool oqq(yp* self) {
        int result;
        if (*(int*)((nint)self + 8) == *(int*)((nint)self + 4)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Pane-view count: the byte gap shifted right by 4, since each view is 16 bytes.
    /// </summary>
    internal static unsafe uint oqr(yp* self) {
        return (uint)(*(int*)((nint)self + 4) - *(int*)self >> 4);
    }

    /// <summary>
    /// Returns last for the pane-view container.
    /// </summary>
    internal static unsafe WPFPaneView* xug(yp* self) {
        return *(WPFPaneView**)((nint)self + 4);
    }

    /// <summary>
    /// Returns first for the pane-view container.
    /// </summary>
    internal static unsafe WPFPaneView* xuh(yp* self) {
        return *(WPFPaneView**)self;
    }

    /// <summary>
    /// Destroys all pane views with ous and resets last to first while keeping the storage.
    /// </summary>
    internal static unsafe void oqs(yp* self) {
        ous(*(WPFPaneView**)self, *(WPFPaneView**)((nint)self + 4), (aip*)self);
        *(int*)((nint)self + 4) = *(int*)self;
    }

    /// <summary>
    /// Forwards to osf.
    /// </summary>
    internal static unsafe void oqt(yp* self) {
        osf(self);
    }

    /// <summary>
    /// Zeroes the three pointers of a yp.
    /// </summary>
    internal static unsafe yp* oqu(yp* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Calls oow on each 28-byte settings view from first up to last, then marks the container
    /// empty by setting last to first. Nothing runs when first already equals last.
    /// </summary>
    internal static unsafe void oqv(aij* self) {
        WPFSettingsView* last = *(WPFSettingsView**)((nint)self + 4);
        WPFSettingsView* current = *(WPFSettingsView**)self;
        if (current != last) {
            do {
                oow(current);
                current = (WPFSettingsView*)((nint)current + 28);
            } while (current != last);
        }
        *(int*)((nint)self + 4) = *(int*)self;
    }

    /// <summary>
    /// Forwards to oqx.
    /// </summary>
    internal static unsafe void oqw(aij* self, WPFSettingsView* _Val) {
        oqx(self, _Val);
    }

    /// <summary>
    /// Append for 28-byte settings views: constructs in place with oov when capacity remains, else
    /// passes the insertion point to oui.
    /// </summary>
    internal static unsafe void oqx(aij* self, WPFSettingsView* value) {
        uint last = (uint)(*(int*)((nint)self + 4));
        int hasRoom;
        // Full when end of storage equals last.
        if (*(int*)((nint)self + 8) == (int)last) {
            hasRoom = 0;
        }
        else {
            hasRoom = 1;
        }
        if ((byte)hasRoom != 0) {
            oov(last, value);
            *(int*)((nint)self + 4) += 28;
        }
        else {
            oui(self, last, value);
        }
    }

    /// <summary>
    /// Unchecked append: constructs at last and advances it by 28 without testing capacity, so the
    /// caller must already have ensured there is room.
    /// </summary>
    internal static unsafe void oqy(aij* self, WPFSettingsView* value) {
        oov((uint)(*(int*)((nint)self + 4)), value);
        *(int*)((nint)self + 4) += 28;
    }

    /// <summary>
    /// Forwards to osi.
    /// </summary>
    internal static unsafe void oqz(aij* self) {
        osi(self);
    }

    /// <summary>
    /// Zeroes first, last and end of an aij.
    /// </summary>
    internal static unsafe aij* ora(aij* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Zeroes the three words of a yz and returns it.
    /// </summary>
    internal static unsafe yz* orb(yz* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Address of the field at offset 4, the last slot.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt** orc(ais* self) {
        return (WPFCardIndexMenuItemExt**)((nint)self + 4);
    }

    /// <summary>
    /// Same address as orc: the field at offset 4.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt** xxq(ais* self) {
        return (WPFCardIndexMenuItemExt**)((nint)self + 4);
    }

    /// <summary>
    /// Address of the first field.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt** ord(ais* self) {
        return (WPFCardIndexMenuItemExt**)self;
    }

    /// <summary>
    /// Same as ord: the address of the first field.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt** xxr(ais* self) {
        return (WPFCardIndexMenuItemExt**)self;
    }

    /// <summary>
    /// Views the same memory as an ait; no copy is made.
    /// </summary>
    internal static unsafe ait* ore(ais* self) {
        return (ait*)self;
    }

    internal static unsafe void orf(ais* self) {}

    /// <summary>
    /// Zeroes an ais so its three pointers are null.
    /// </summary>
    internal static unsafe ais* org(ais* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Address of the last field at offset 4 in an aiu.
    /// </summary>
    internal static unsafe WPFMenuItemExt** orh(aiu* self) {
        return (WPFMenuItemExt**)((nint)self + 4);
    }

    internal static unsafe WPFMenuItemExt** xxt(aiu* self) {
        return (WPFMenuItemExt**)((nint)self + 4);
    }

    /// <summary>
    /// Address of the first field in an aiu.
    /// </summary>
    internal static unsafe WPFMenuItemExt** ori(aiu* self) {
        return (WPFMenuItemExt**)self;
    }

    internal static unsafe WPFMenuItemExt** xxu(aiu* self) {
        return (WPFMenuItemExt**)self;
    }

    /// <summary>
    /// Reinterprets the aiu as an aiv at the same address.
    /// </summary>
    internal static unsafe aiv* orj(aiu* self) {
        return (aiv*)self;
    }

    internal static unsafe void ork(aiu* self) {}

    /// <summary>
    /// Zeroes an aiu.
    /// </summary>
    internal static unsafe aiu* orl(aiu* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Reinterprets ys as aip.
    /// </summary>
    internal static unsafe aip* orm(ys* self) {
        return (aip*)self;
    }

    /// <summary>
    /// Address of the third pointer field, at offset 8.
    /// </summary>
    internal static unsafe WPFPaneView** orn(yq* self) {
        return (WPFPaneView**)((nint)self + 8);
    }

    /// <summary>
    /// Address of the first pointer field.
    /// </summary>
    internal static unsafe WPFPaneView** xuj(yq* self) {
        return (WPFPaneView**)self;
    }

    internal static unsafe yr* xuk(yq* self) {
        return (yr*)self;
    }

    internal static unsafe void oro(yq* self) {}

    /// <summary>
    /// Zeroes all three fields of a yq.
    /// </summary>
    internal static unsafe yq* orp(yq* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Returns self unchanged; _Al is not read.
    /// </summary>
    internal static unsafe aix* orq(aix* self, aix* _Al) {
        return self;
    }

    /// <summary>
    /// Address of the last slot (offset 4) of an aiy.
    /// </summary>
    internal static unsafe WPFSettingsView** orr(aiy* self) {
        return (WPFSettingsView**)((nint)self + 4);
    }

    internal static unsafe WPFSettingsView** xxy(aiy* self) {
        return (WPFSettingsView**)((nint)self + 4);
    }

    /// <summary>
    /// Address of the first slot of an aiy.
    /// </summary>
    internal static unsafe WPFSettingsView** ors(aiy* self) {
        return (WPFSettingsView**)self;
    }

    internal static unsafe WPFSettingsView** xxz(aiy* self) {
        return (WPFSettingsView**)self;
    }

    internal static unsafe aix* ort(aiy* self) {
        return (aix*)self;
    }

    internal static unsafe aix* xya(aiy* self) {
        return (aix*)self;
    }

    internal static unsafe void oru(aiy* self) {}

    /// <summary>
    /// Zeroes an aiy.
    /// </summary>
    internal static unsafe aiy* orv(aiy* self) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe void orw(ail* self, WPFCardIndexMenuItemExt* first, WPFCardIndexMenuItemExt* last) {}

    /// <summary>
    /// Destroys the menu items in [_First, _Last) through ouq; it does not move the container's own
    /// pointers.
    /// </summary>
    internal static unsafe void ory(ail* self, WPFCardIndexMenuItemExt* _First, WPFCardIndexMenuItemExt* _Last) {
        ouq(_First, _Last, (ait*)self);
    }

    /// <summary>
    /// True when spare capacity remains, i.e. end of storage differs from last.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool orz(ail* self) {
        int result;
        if (*(int*)((nint)self + 8) == *(int*)((nint)self + 4)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return (byte)result != 0;
    }

    internal static unsafe void osa(aik* self, WPFMenuItemExt* first, WPFMenuItemExt* last) {}

    /// <summary>
    /// Destroys the menu items in [_First, _Last) via our, leaving the container pointers as they
    /// are.
    /// </summary>
    internal static unsafe void osc(aik* self, WPFMenuItemExt* _First, WPFMenuItemExt* _Last) {
        our(_First, _Last, (aiv*)self);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool osd(aik* self) {
        int result;
        if (*(int*)((nint)self + 8) == *(int*)((nint)self + 4)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Destroys the pane views in the given range via ous.
    /// </summary>
    internal static unsafe void osg(yp* self, WPFPaneView* _First, WPFPaneView* _Last) {
        ous(_First, _Last, (aip*)self);
    }

    internal static unsafe void osh(aij* self, WPFSettingsView* first, WPFSettingsView* last) {}

    /// <summary>
    /// Allocates fresh storage for exactly _Newcapacity settings views. It first zeroes the three
    /// pointers, so a zero request leaves an empty container and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool osj(aij* self, uint _Newcapacity) {
        WPFSettingsView* storage;
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        if (_Newcapacity == 0) {
            return false;
        }
        // Counts above 153391689 call otc, because 153391689 * 28 = 4294967292 is the largest
        // multiple of 28 that fits in 32 bits.
        if (_Newcapacity > 153391689) {
            otc();
        }
        // Sets first and last to the new block and end to block + count*28. For example, a
        // capacity of 10 gives end = storage + 280, and the container starts empty.
        storage = otf((aix*)self, _Newcapacity);
        *(WPFSettingsView**)self = storage;
        *(WPFSettingsView**)((nint)self + 4) = storage;
        *(WPFSettingsView**)((nint)self + 8) = (WPFSettingsView*)((nint)storage + (nint)(_Newcapacity * 28));
        return true;
    }

    /// <summary>
    /// Calls oow on each 28-byte element in the half-open range; an empty range does nothing.
    /// </summary>
    internal static unsafe void osk(aij* self, WPFSettingsView* _First, WPFSettingsView* _Last) {
        WPFSettingsView* current = _First;
        if (_First != _Last) {
            do {
                oow(current);
                current = (WPFSettingsView*)((nint)current + 28);
            } while (current != _Last);
        }
    }

    /// <summary>
    /// True when the settings container can take another element without growing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool osl(aij* self) {
        int result;
        if (*(int*)((nint)self + 8) == *(int*)((nint)self + 4)) {
            result = 0;
        }
        else {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Settings-view count: the byte gap divided by 28.
    /// </summary>
    internal static unsafe uint osm(aij* self) {
        return (uint)((*(int*)((nint)self + 4) - *(int*)self) / 28);
    }

    internal static unsafe ait* osn(aiz* self) {
        return (ait*)self;
    }

    /// <summary>
    /// Address of the end-of-storage field at offset 8.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt** oso(ais* self) {
        return (WPFCardIndexMenuItemExt**)((nint)self + 8);
    }

    internal static unsafe WPFCardIndexMenuItemExt** xyc(ais* self) {
        return (WPFCardIndexMenuItemExt**)((nint)self + 8);
    }

    internal static unsafe aja* osp(ais* self) {
        return (aja*)self;
    }

    internal static unsafe aja* xyd(ais* self) {
        return (aja*)self;
    }

    internal static unsafe aiv* osq(ajb* self) {
        return (aiv*)self;
    }

    /// <summary>
    /// Address of the end-of-storage field of an aiu.
    /// </summary>
    internal static unsafe WPFMenuItemExt** osr(aiu* self) {
        return (WPFMenuItemExt**)((nint)self + 8);
    }

    internal static unsafe WPFMenuItemExt** xyf(aiu* self) {
        return (WPFMenuItemExt**)((nint)self + 8);
    }

    internal static unsafe ajc* oss(aiu* self) {
        return (ajc*)self;
    }

    internal static unsafe ajc* xyg(aiu* self) {
        return (ajc*)self;
    }

    internal static unsafe yr* xul(ys* self) {
        return (yr*)self;
    }

    internal static unsafe WPFPaneView** xxx(yq* self) {
        return (WPFPaneView**)((nint)self + 8);
    }

    internal static unsafe aix* ost(ajd* self) {
        return (aix*)self;
    }

    internal static unsafe aix* xyh(ajd* self) {
        return (aix*)self;
    }

    /// <summary>
    /// Address of the end-of-storage field of an aiy.
    /// </summary>
    internal static unsafe WPFSettingsView** osu(aiy* self) {
        return (WPFSettingsView**)((nint)self + 8);
    }

    internal static unsafe WPFSettingsView** xyi(aiy* self) {
        return (WPFSettingsView**)((nint)self + 8);
    }

    internal static unsafe aje* osv(aiy* self) {
        return (aje*)self;
    }

    internal static unsafe aje* xyj(aiy* self) {
        return (aje*)self;
    }

    /// <summary>
    /// Capacity rather than count: (end - first) / 12.
    /// </summary>
    internal static unsafe uint osw(ail* self) {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) / 12);
    }

    /// <summary>
    /// Capacity of the menu-item container: (end - first) / 12.
    /// </summary>
    internal static unsafe uint osy(aik* self) {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) / 12);
    }

    /// <summary>
    /// Pane-view capacity: (end - first) &gt;&gt; 4.
    /// </summary>
    internal static unsafe uint ota(yp* self) {
        return (uint)(*(int*)((nint)self + 8) - *(int*)self >> 4);
    }

    /// <summary>
    /// Settings-view capacity: (end - first) / 28.
    /// </summary>
    internal static unsafe uint otd(aij* self) {
        return (uint)((*(int*)((nint)self + 8) - *(int*)self) / 28);
    }

    /// <summary>
    /// Maximum element count; multiplying it by 28 still fits in a uint.
    /// </summary>
    internal static unsafe uint ote(aij* self) {
        return 153391689;
    }

    internal static unsafe WPFSettingsView* otf(aix* self, uint _Count) {
        uint size = _Count * 28;
        void* memory;
        // An oversized count would wrap _Count * 28, so the size is forced to uint.MaxValue
        // instead.
        if (_Count > 153391689) {
            size = uint.MaxValue;
            memory = ltg(size);
        }
        else if (size >= 4096) {
            memory = ltg(size);
        }
        else if (size != 0) {
            memory = @new(size);
        }
        else {
            memory = null;
        }
        return (WPFSettingsView*)memory;
    }

    internal static unsafe aja* oth(aiz* self) {
        return (aja*)self;
    }

    internal static unsafe aja* xyk(aiz* self) {
        return (aja*)self;
    }

    internal static unsafe ajc* oti(ajb* self) {
        return (ajc*)self;
    }

    internal static unsafe ajc* xyl(ajb* self) {
        return (ajc*)self;
    }

    internal static unsafe aje* otj(ajd* self) {
        return (aje*)self;
    }

    internal static unsafe aje* xym(ajd* self) {
        return (aje*)self;
    }

    /// <summary>
    /// Same limit as ote, reported through the allocator type.
    /// </summary>
    internal static unsafe uint otk(aix* allocator) {
        return 153391689;
    }

    /// <summary>
    /// Resets cys to GUID_NULL.
    /// </summary>
    internal static void otl() {
        cys = GUID_NULL;
    }

    /// <summary>
    /// Resets cyq to GUID_NULL.
    /// </summary>
    internal static void otm() {
        cyq = GUID_NULL;
    }

    /// <summary>
    /// Identity: returns its argument.
    /// </summary>
    internal static unsafe er* otn(er* _Arg) {
        return _Arg;
    }

    internal static unsafe int* oto(int* _Arg) {
        return _Arg;
    }

    internal static unsafe WPFPaneView* otp(WPFPaneView* _Ptr) {
        return _Ptr;
    }

    /// <summary>
    /// Sets the iterator to the container's first element.
    /// </summary>
    internal static unsafe aim* ots(aim* self, yp* _Cont) {
        *(int*)self = *(int*)_Cont;
        return self;
    }

    /// <summary>
    /// Sets the iterator to the container's last pointer, one past the final element.
    /// </summary>
    internal static unsafe aim* ott(aim* self, yp* _Cont) {
        *(int*)self = *(int*)((nint)_Cont + 4);
        return self;
    }

    /// <summary>
    /// Identity: returns its argument unchanged.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt* otx(WPFCardIndexMenuItemExt* _Arg) {
        return _Arg;
    }

    /// <summary>
    /// Returns the pointer unchanged.
    /// </summary>
    internal static unsafe WPFCardIndexMenuItemExt* oty(WPFCardIndexMenuItemExt* _Ptr) {
        return _Ptr;
    }
}
