/*
 * Reads and writes fields of native objects at fixed byte offsets, and routes WPF commands to the
 * view registrar resolved from the application's Unity container. The field accessors cast a raw
 * pointer to byte*, add a constant offset and reinterpret the result as the field type. Each
 * command method resolves the registrar again through GetMainApp and the container. When the app,
 * container or registrar is missing, it returns false, or null for the pane list. Most commands
 * come in pairs: the plain form passes test=false and discards the result, and the UI form passes
 * test=true and returns it.
 */
using System.Windows.Controls;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Unity;

internal unsafe partial class Module1
{
    /// <summary>
    /// These offsets must match the native layouts exactly, because the accessors add them to a
    /// byte* with no checks. TranslationIdOffset and PaneOrderOffset are both 12 but address
    /// different structures.
    /// </summary>
    private const int TranslationIdOffset = 12;
    private const int HostedControlOffset = 164;
    private const int SettingsViewOffset = 160;
    private const int SettingsStateOffset = 172;
    private const int PaneOrderOffset = 12;

    /// <summary>
    /// Reads the pointer-sized value stored at offset 0 of the translation object.
    /// </summary>
    internal static unsafe void* GetTranslationData(CTblTranslation* translation)
    {
        return *(void**)translation;
    }

    /// <summary>
    /// Writes a 32-bit value into the same offset-0 slot that GetTranslationData reads as a
    /// pointer.
    /// </summary>
    internal static unsafe void SetTranslationData(CTblTranslation* translation, uint dwData)
    {
        *(uint*)translation = dwData;
    }

    /// <summary>
    /// Stores a 16-bit id 12 bytes in; for a translation at address 0x1000 the id lands at 0x100C.
    /// </summary>
    internal static unsafe void SetTranslationId(CTblTranslation* translation, ushort wTransId)
    {
        *(ushort*)((byte*)translation + TranslationIdOffset) = wTransId;
    }

    /// <summary>
    /// Passes nxy the address of the member at byte 164 of the view, not the value stored there.
    /// </summary>
    internal static unsafe Control GetHostedControl(CWpfTblView* view)
    {
        return nxy((aab*)((byte*)view + HostedControlOffset));
    }

    /// <summary>
    /// Returns a BOOL-style int. If wyx returns 0, the method returns 0 and leaves the object
    /// untouched. Otherwise it clears the int at byte 172 and returns 1.
    /// </summary>
    internal static unsafe int CreateSettings(CWpfUstawienia* settings, sbyte* pName)
    {
        if (wyx((CControlObject*)settings, pName) == 0)
        {
            return 0;
        }
        *(int*)((byte*)settings + SettingsStateOffset) = 0;
        return 1;
    }

    /// <summary>
    /// Returns 1 (close allowed) unless the hosted control implements IHmfSettings and its
    /// OnCloseSettings returns false. A missing view, a missing control or a control without the
    /// interface all allow closing.
    /// </summary>
    internal static unsafe int CanCloseSettings(CWpfUstawienia* settings)
    {
        // The view pointer is read from byte 160 of the settings object.
        CWpfTblView* view = *(CWpfTblView**)((byte*)settings + SettingsViewOffset);
        if (view != null)
        {
            Control control = GetHostedControl(view);
            if (control != null)
            {
                // The as cast yields null for controls that do not implement the interface, so
                // such controls never block closing.
                IHmfSettings hmfSettings = control as IHmfSettings;
                if (hmfSettings != null && !hmfSettings.OnCloseSettings())
                {
                    return 0;
                }
            }
        }
        return 1;
    }

    /// <summary>
    /// Compares the ints at byte 12 with a strict less-than. Left 3 and right 5 give true; 5 and 5
    /// give false in both directions.
    /// </summary>
    internal static unsafe bool ComparePaneOrder(WPFPaneView* left, WPFPaneView* right)
    {
        return *(int*)((byte*)left + PaneOrderOffset) < *(int*)((byte*)right + PaneOrderOffset);
    }

    // Application object held by the current module state.
    private static unsafe CAMMainApp* GetMainApp()
    {
        // Reads the pointer stored 4 bytes into the module state returned by AfxGetModuleState.
        return *(CAMMainApp**)((byte*)AfxGetModuleState() + 4);
    }

    /// <summary>
    /// Returns null if the app pointer is null or the container from mnp(wvs(app)) is null. It also
    /// returns null if the object resolved for IHmfViewRegistry is not a WPFViewRegistrar.
    /// </summary>
    private static unsafe WPFViewRegistrar ResolveViewRegistrar()
    {
        CAMMainApp* app = GetMainApp();
        if (app != null)
        {
            IUnityContainer container = mnp(wvs(app));
            if (container != null)
            {
                // Resolves the default (unnamed) registration. The as cast turns an implementation
                // of another type into null instead of raising a cast exception.
                return container.Resolve(typeof(IHmfViewRegistry), null) as WPFViewRegistrar;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no registrar is available, so callers must check the pointer before using
    /// it.
    /// </summary>
    internal static unsafe std.yp* WPFContractorPanes()
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.GetContractors();
        }
        return null;
    }

    /// <summary>
    /// Passes the test flag through unchanged. The wrappers below set it to true for the UI
    /// variants and false for the others.
    /// </summary>
    internal static bool InvokeContractorCommand(int key, uint id, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.ContractorCommand(key, id, test);
        }
        return false;
    }

    internal static bool InvokeProductCommand(int key, uint id, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.ProductCommand(key, id, test);
        }
        return false;
    }

    internal static bool InvokeProductInfoCommand(int key, uint id, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.ProductInfoCommand(key, id, test);
        }
        return false;
    }

    /// <summary>
    /// The result is discarded, so callers cannot tell a missing registrar from a failed command.
    /// </summary>
    internal static void WPFContractorCommand(int key, uint id)
    {
        InvokeContractorCommand(key, id, false);
    }

    /// <summary>
    /// Uses test=true and hands back the registrar's answer, or false without a registrar.
    /// </summary>
    internal static bool WPFContractorCommandUI(int key, uint id)
    {
        return InvokeContractorCommand(key, id, true);
    }

    internal static void WPFProductCommand(int key, uint id)
    {
        InvokeProductCommand(key, id, false);
    }

    internal static bool WPFProductCommandUI(int key, uint id)
    {
        return InvokeProductCommand(key, id, true);
    }

    internal static void WPFProductInfoCommand(int key, uint id)
    {
        InvokeProductInfoCommand(key, id, false);
    }

    internal static bool WPFProductInfoCommandUI(int key, uint id)
    {
        return InvokeProductInfoCommand(key, id, true);
    }

    /// <summary>
    /// Core overload that both three-argument forms call. The ids pointer is passed on without
    /// being inspected here.
    /// </summary>
    internal static unsafe bool WPFContractorCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.ContractorCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFContractorCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFContractorCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFContractorCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFContractorCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Same pattern for products: it resolves the registrar, forwards the ids and test, and returns
    /// false when no registrar is available.
    /// </summary>
    internal static unsafe bool WPFProductCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.ProductCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFProductCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFProductCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFProductCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFProductCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Employee variant of the same pattern, with the same false result when no registrar is
    /// available.
    /// </summary>
    internal static unsafe bool WPFEmployeeCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.EmployeeCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFEmployeeCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFEmployeeCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFEmployeeCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFEmployeeCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Tax office variant; ids and test go to the registrar unchanged.
    /// </summary>
    internal static unsafe bool WPFTaxOfficeCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.TaxOfficeCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFTaxOfficeCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFTaxOfficeCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFTaxOfficeCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFTaxOfficeCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Sale document variant; the wrappers below fix test to false or true.
    /// </summary>
    internal static unsafe bool WPFSaleDocumentCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.SaleDocumentCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFSaleDocumentCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFSaleDocumentCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFSaleDocumentCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFSaleDocumentCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Purchase document variant of the same resolve-then-forward pattern.
    /// </summary>
    internal static unsafe bool WPFPurchaseDocumentCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.PurchaseDocumentCardIndexCommand(key, id, ids, test);
        }
        return false;
    }

    internal static unsafe void WPFPurchaseDocumentCardIndexCommand(int key, uint id, std.uv* ids)
    {
        WPFPurchaseDocumentCardIndexCommand(key, id, ids, false);
    }

    internal static unsafe bool WPFPurchaseDocumentCardIndexCommandUI(int key, uint id, std.uv* ids)
    {
        return WPFPurchaseDocumentCardIndexCommand(key, id, ids, true);
    }

    /// <summary>
    /// Inventory document variant. Callers supply the test flag directly, and it returns false when
    /// no registrar resolves.
    /// </summary>
    internal static unsafe bool WPFInventoryDocumentCardIndexCommand(int key, uint id, std.uv* ids, bool test)
    {
        WPFViewRegistrar registrar = ResolveViewRegistrar();
        if (registrar != null)
        {
            return registrar.InventoryDocumentCardIndexCommand(key, id, ids, test);
        }
        return false;
    }
}
