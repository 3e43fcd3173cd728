/*
 * Connects the native host to managed services. pgt finds the main data operations service in the
 * application's Unity container and registers data operations services with it. pjb resolves the
 * metadata plugin from the same container for the issue hooks pjd, pje and pjf, which build their
 * arguments through pjc and pja. The structure-tree handlers phn, php and phq map element kinds to
 * numeric type ids and pass them to phm or pho. phw and phx answer cancelable events, and phw
 * leaves a flag in fdq that phz reads back. pgx releases native string arrays whose pointers pgz
 * takes from static fields, and the other helpers convert message-box enums, set up users and
 * permissions, and show a modal dialog for choosing a company bank account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using DataServices;

internal partial class Module1
{
    /// <summary>
    /// Two-argument delete resolved from unmanaged code; pgx calls it for every block it releases,
    /// passing 1 for each string buffer and 4 for the pointer and id arrays.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void *p0, uint p1);

    /// <summary>
    /// One-argument delete imported from the MSVCR100 runtime with the cdecl convention.
    /// </summary>
    [DllImport("MSVCR100", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void *p0);

    /// <summary>
    /// Imported with the thiscall convention, so the single argument travels as the this pointer;
    /// pik passes its database pointer here after casting it to CDatabase.
    /// </summary>
    [DllImport("MFC42", CallingConvention = CallingConvention.ThisCall, SetLastError = true), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void xbq(CDatabase *p0);

    /// <summary>
    /// A nonzero result makes pjd return 1 at once and makes pje and pjf do nothing, so the
    /// metadata plugin is not consulted while it is nonzero.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal static extern int IsOleLightMode();

    /// <summary>
    /// Finds the main data operations service through the application's Unity container and
    /// registers each data operations service type with the data paths it handles. If the
    /// application pointer, the container or the service is missing, it returns without registering
    /// anything and without reporting an error.
    /// </summary>
    internal static unsafe void pgt()
    {
        Sage.PL.Common.Metadata.API.Services.IMainDataOperationsService mainDataOperationsService;
        Unity.IUnityContainer unityContainer;

        // Reads the pointer stored four bytes into the module state returned by AfxGetModuleState
        // and uses it as the main application object; a null pointer ends the method.
        CAMMainApp* cAMMainApp = *(CAMMainApp**)((byte*)AfxGetModuleState() + 4);
        if (cAMMainApp != (CAMMainApp *)null)
        {
            // mnp and wvs are applied to the application pointer to obtain the container; a null
            // container ends the method.
            unityContainer = mnp(wvs(cAMMainApp));
            if (null != unityContainer)
            {
                // Resolve gets no registration name and an empty override array, so the unnamed
                // registration for the interface is used; the as cast yields null if the resolved
                // object doesn't implement it.
                Unity.Resolution.ResolverOverride[] array = new Unity.Resolution.ResolverOverride[0];
                mainDataOperationsService = unityContainer.Resolve(typeof(Sage.PL.Common.Metadata.API.Services.IMainDataOperationsService), (string)null, array) as Sage.PL.Common.Metadata.API.Services.IMainDataOperationsService;
                if (null != mainDataOperationsService)
                {
                    // Each call pairs a service type with its static DataXPaths list.
                    mainDataOperationsService.RegisterDataOperationsService<HMContractorDataOperationsService>(HMContractorDataOperationsService.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMProductDataOperationsService>(HMProductDataOperationsService.DataXPaths);
                    // Before the attachments service, which offers "Update" on every root path: the
                    // product's "Update" (the import) stores the product.
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Handel.ApplicationLayer.Products.Services.ProductsDataOperationsService>(Sage.PL.Handel.ApplicationLayer.Products.Services.ProductsDataOperationsService.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMTradeBaseDocumentDataOperationsServiceWithGUI>(HMTradeBaseDocumentDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMSaleDocumentCommonDataOperationsServiceWithGUI>(HMSaleDocumentCommonDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMForeignOrderDocumentCommonDataOperationsServiceWithGUI>(HMForeignOrderDocumentCommonDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMInventoryDocumentCommonDataOperationsServiceWithGUI>(HMInventoryDocumentCommonDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMPurchaseDocumentCommonDataOperationsServiceWithGUI>(HMPurchaseDocumentCommonDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMSaleDocumentDataOperationsService>(HMSaleDocumentDataOperationsService.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<HMInventoryDocumentDataOperationsServiceWithGUI>(HMInventoryDocumentDataOperationsServiceWithGUI.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Common.Business.ApplicationLayer.Contractors.Services.ContractorUIDataOperationsService>(Sage.PL.Common.Business.ApplicationLayer.Contractors.Services.ContractorUIDataOperationsService.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Common.Business.ApplicationLayer.UserSettings.Services.UserSettingsUIDataOperationsService>(Sage.PL.Common.Business.ApplicationLayer.UserSettings.Services.UserSettingsUIDataOperationsService.DataXPaths);
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.DictionaryDataOperationsService>(Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.DictionaryDataOperationsService.DataXPaths);
                    // The attachments service is registered twice, once with the paths built for
                    // "Contractor" and once with those for "Product", so both roots receive its
                    // operations.
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Common.Business.ApplicationLayer.Attachments.Services.AttachmentUIDataOperationsService>(Sage.PL.Common.Business.ApplicationLayer.Attachments.Services.AttachmentUIDataOperationsService.DataXPaths("Contractor"));
                    mainDataOperationsService.RegisterDataOperationsService<Sage.PL.Common.Business.ApplicationLayer.Attachments.Services.AttachmentUIDataOperationsService>(Sage.PL.Common.Business.ApplicationLayer.Attachments.Services.AttachmentUIDataOperationsService.DataXPaths("Product"));
                }
            }
        }
    }

    /// <summary>
    /// Frees native arrays: first a zero-terminated array of string pointers in arrKatalog, then
    /// the strings of iCount parallel slots in arrIds, arrNames and arrDescr, and finally the four
    /// array blocks themselves. Every entry is read as a 32-bit value with a 4-byte stride.
    /// </summary>
    internal static unsafe void pgx(sbyte **arrKatalog, uint *arrIds, sbyte **arrNames, sbyte **arrDescr, int iCount)
    {
        sbyte **ptr;
        int num;
        uint num2;
        int num3 = 0;
        // The first entry is read before the loop, so an array whose first entry is zero frees
        // nothing but its own block.
        uint num4 = (uint)(*(int *)arrKatalog);
        if (num4 != 0U)
        {
            num2 = num4;
            // Walks arrKatalog up to the first zero entry; for entries A, B, 0 it frees A and B
            // and stops with num3 at 2.
            do
            {
                delete((void *)num2, 1U);
                num3++;
                num2 = (uint)(*(int *)((byte *)arrKatalog + num3 * 4));
            }
            while (num2 != 0U);
        }
        delete((void*)arrKatalog, 4U);
        if (0 < iCount)
        {
            ptr = arrNames;
            // One pointer walks arrNames and these byte distances reach the same slot in arrIds
            // and arrDescr; with arrIds 0x40 bytes past arrNames, num5 is 0x40 and ptr + num5 at
            // slot i reads arrIds[i].
            int num5 = (int)((byte *)arrIds - (byte *)arrNames);
            int num6 = (int)((byte *)arrDescr - (byte *)arrNames);
            num = iCount;
            do
            {
                // Only slots with a nonzero id have their name and description freed; a slot whose
                // id is 0 keeps both buffers.
                if (*(int *)((byte *)ptr + num5) != 0)
                {
                    delete((void *)(*(int *)ptr), 1U);
                    delete((void *)(*(int *)((byte *)ptr + num6)), 1U);
                }
                ptr = (sbyte **)((byte *)ptr + 4);
                num--;
            }
            while (num > 0);
        }
        // The three parallel arrays are freed whether or not iCount was positive.
        delete((void*)arrIds, 4U);
        delete((void*)arrNames, 4U);
        delete((void*)arrDescr, 4U);
    }

    /// <summary>
    /// Runs pgx on the arrays held in the static fields fdw, fdv, fdu and fdt, with fds as the slot
    /// count.
    /// </summary>
    internal static unsafe void pgz()
    {
        pgx(Module1.fdw, Module1.fdv, Module1.fdu, Module1.fdt, Module1.fds);
    }

    /// <summary>
    /// Handler for an element-changing event that can veto deletions. Only the deletion of an
    /// element whose kind is rodzajPr or rodzajKh is sent to phm, with 10839 or 10837 respectively.
    /// The change is cancelled when phm sets the flag, using the reason phm filled in.
    /// </summary>
    internal static void phn(object __unnamed000, Lorvomex.Common.StructTree.Struct.CancelElementChangingEventArgs args)
    {
        Lorvomex.Common.StructTree.Struct.IElement element;
        string reason = null;
        element = args.Element;
        bool flag;
        Lorvomex.Common.Defs.DataChangeType changeType = ((Lorvomex.Common.Defs.SCTCancelDataChangingEventArgs)args).ChangeType;
        flag = false;
        reason = null;
        // Other change types, and events without an element, pass through without calling phm.
        if (element != null && Lorvomex.Common.Defs.DataChangeType.DCT_Del == changeType)
        {
            Guid guidId = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rodzajPr.guid;
            Guid guidId2 = element.ElementKind.GuidId;
            // Guid.CompareTo returns 0 only for equal values, so this is an equality test on the
            // element kind.
            if (0 == guidId2.CompareTo(guidId))
            {
                Module1.phm(10839U, element, ref reason, ref flag);
            }
            else
            {
                Guid guidId3 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rodzajKh.guid;
                Guid guidId4 = element.ElementKind.GuidId;
                if (0 == guidId4.CompareTo(guidId3))
                {
                    Module1.phm(10837U, element, ref reason, ref flag);
                }
            }
            // flag starts false, so the event is cancelled only if phm set it.
            if (flag)
                ((Lorvomex.Common.Defs.SCTCancelEventArgs)args).CancelEvent(reason);
        }
    }

    /// <summary>
    /// Handler for a finished element change. It turns the element's kind into a numeric type id
    /// and passes it to pho together with the element's integer id and the change type. It always
    /// returns the same CResult named OnModifiedElement, whatever pho does.
    /// </summary>
    internal static Lorvomex.Common.Defs.IResult php(object __unnamed000, Lorvomex.Common.StructTree.Struct.ElementChangedEventArgs args)
    {
        uint typeId;
        Lorvomex.Common.Defs.CResult result = new Lorvomex.Common.Defs.CResult("OnModifiedElement");
        // Changes that carry a remote notification return at once, so pho sees only changes
        // without one.
        if (null != ((Lorvomex.Common.Defs.DataChangedEventArgs)args).RemoteNotification)
            return result;
        // The comparisons below are tried in order and the first matching kind sets typeId; for
        // example, a znacznikUr element yields 11302. A kind matching none of them leaves typeId
        // at 0, which is still passed to pho.
        typeId = 0U;
        Guid guidId = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikPr.guid;
        Guid guidId2 = args.Element.ElementKind.GuidId;
        if (0 == guidId2.CompareTo(guidId))
            typeId = 11303U;
        else
        {
            Guid guidId3 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikKh.guid;
            Guid guidId4 = args.Element.ElementKind.GuidId;
            if (0 == guidId4.CompareTo(guidId3))
                typeId = 11299U;
            else
            {
                Guid guidId5 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikUr.guid;
                Guid guidId6 = args.Element.ElementKind.GuidId;
                if (0 == guidId6.CompareTo(guidId5))
                    typeId = 11302U;
                else
                {
                    Guid guidId7 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rodzajPr.guid;
                    Guid guidId8 = args.Element.ElementKind.GuidId;
                    if (0 == guidId8.CompareTo(guidId7))
                        typeId = 10839U;
                    else
                    {
                        Guid guidId9 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rodzajKh.guid;
                        Guid guidId10 = args.Element.ElementKind.GuidId;
                        if (0 == guidId10.CompareTo(guidId9))
                            typeId = 10837U;
                        else
                        {
                            Guid guidId11 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rodzajUr.guid;
                            Guid guidId12 = args.Element.ElementKind.GuidId;
                            if (0 == guidId12.CompareTo(guidId11))
                                typeId = 10838U;
                            else
                            {
                                Guid guidId13 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikSp.guid;
                                Guid guidId14 = args.Element.ElementKind.GuidId;
                                if (0 == guidId14.CompareTo(guidId13))
                                    typeId = 11296U;
                                else
                                {
                                    Guid guidId15 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikZk.guid;
                                    Guid guidId16 = args.Element.ElementKind.GuidId;
                                    if (0 == guidId16.CompareTo(guidId15))
                                        typeId = 11297U;
                                    else
                                    {
                                        Guid guidId17 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikMg.guid;
                                        Guid guidId18 = args.Element.ElementKind.GuidId;
                                        if (0 == guidId18.CompareTo(guidId17))
                                            typeId = 11298U;
                                        else
                                        {
                                            Guid guidId19 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikZo.guid;
                                            Guid guidId20 = args.Element.ElementKind.GuidId;
                                            if (0 == guidId20.CompareTo(guidId19))
                                                typeId = 11304U;
                                            else
                                            {
                                                Guid guidId21 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikZw.guid;
                                                Guid guidId22 = args.Element.ElementKind.GuidId;
                                                if (0 == guidId22.CompareTo(guidId21))
                                                    typeId = 11305U;
                                                else
                                                {
                                                    Guid guidId23 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikTw.guid;
                                                    Guid guidId24 = args.Element.ElementKind.GuidId;
                                                    if (0 == guidId24.CompareTo(guidId23))
                                                        typeId = 11300U;
                                                    else
                                                    {
                                                        Guid guidId25 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikPn.guid;
                                                        Guid guidId26 = args.Element.ElementKind.GuidId;
                                                        if (0 == guidId26.CompareTo(guidId25))
                                                            typeId = 11301U;
                                                        else
                                                        {
                                                            Guid guidId27 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikZl.guid;
                                                            Guid guidId28 = args.Element.ElementKind.GuidId;
                                                            if (0 == guidId28.CompareTo(guidId27))
                                                                typeId = 11306U;
                                                            else
                                                            {
                                                                Guid guidId29 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikCk.guid;
                                                                Guid guidId30 = args.Element.ElementKind.GuidId;
                                                                if (0 == guidId30.CompareTo(guidId29))
                                                                    typeId = 11307U;
                                                                else
                                                                {
                                                                    Guid guidId31 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.znacznikOf.guid;
                                                                    Guid guidId32 = args.Element.ElementKind.GuidId;
                                                                    if (0 == guidId32.CompareTo(guidId31))
                                                                        typeId = 11308U;
                                                                    else
                                                                    {
                                                                        Guid guidId33 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.jednostkiMiary.guid;
                                                                        Guid guidId34 = args.Element.ElementKind.GuidId;
                                                                        if (0 == guidId34.CompareTo(guidId33))
                                                                            typeId = 10785U;
                                                                        else
                                                                        {
                                                                            Guid guidId35 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.miasta.guid;
                                                                            Guid guidId36 = args.Element.ElementKind.GuidId;
                                                                            if (0 == guidId36.CompareTo(guidId35))
                                                                                typeId = 10788U;
                                                                            else
                                                                            {
                                                                                Guid guidId37 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.PKWiU.guid;
                                                                                Guid guidId38 = args.Element.ElementKind.GuidId;
                                                                                if (0 == guidId38.CompareTo(guidId37))
                                                                                    typeId = 10789U;
                                                                                else
                                                                                {
                                                                                    Guid guidId39 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.rejony.guid;
                                                                                    Guid guidId40 = args.Element.ElementKind.GuidId;
                                                                                    if (0 == guidId40.CompareTo(guidId39))
                                                                                        typeId = 10790U;
                                                                                    else
                                                                                    {
                                                                                        Guid guidId41 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.PCN.guid;
                                                                                        Guid guidId42 = args.Element.ElementKind.GuidId;
                                                                                        if (0 == guidId42.CompareTo(guidId41))
                                                                                            typeId = 10794U;
                                                                                        else
                                                                                        {
                                                                                            Guid guidId43 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.kraje.guid;
                                                                                            Guid guidId44 = args.Element.ElementKind.GuidId;
                                                                                            if (0 == guidId44.CompareTo(guidId43))
                                                                                                typeId = 10795U;
                                                                                            else
                                                                                            {
                                                                                                Guid guidId45 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.miejscePrzeznaczenia.guid;
                                                                                                Guid guidId46 = args.Element.ElementKind.GuidId;
                                                                                                if (0 == guidId46.CompareTo(guidId45))
                                                                                                    typeId = 10796U;
                                                                                                else
                                                                                                {
                                                                                                    Guid guidId47 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.kodyIzbCelnych.guid;
                                                                                                    Guid guidId48 = args.Element.ElementKind.GuidId;
                                                                                                    if (0 == guidId48.CompareTo(guidId47))
                                                                                                        typeId = 11609U;
                                                                                                    else
                                                                                                    {
                                                                                                        Guid guidId49 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.kodyRodzajowTransakcjiIST.guid;
                                                                                                        Guid guidId50 = args.Element.ElementKind.GuidId;
                                                                                                        if (0 == guidId50.CompareTo(guidId49))
                                                                                                            typeId = 11610U;
                                                                                                        else
                                                                                                        {
                                                                                                            Guid guidId51 = Lorvomex.HMF.XRowsDAdapters.Targets.DAObjectType.dictGrupyUprawnienKh.guid;
                                                                                                            Guid guidId52 = args.Element.ElementKind.GuidId;
                                                                                                            if (0 == guidId52.CompareTo(guidId51))
                                                                                                                typeId = 10248U;
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // IntId is cast to uint, so a negative id would arrive as a large unsigned value.
        Module1.pho(typeId, (uint)args.Element.Id.IntId, ((Lorvomex.Common.Defs.DataChangedEventArgs)args).ChangeType);
        return result;
    }

    /// <summary>
    /// Same pattern as php for a single case: every change without a remote notification goes to
    /// pho with the fixed type id 11611, and the CResult named OnModifiedMpkElement is returned
    /// either way.
    /// </summary>
    internal static Lorvomex.Common.Defs.IResult phq(object __unnamed000, Lorvomex.Common.StructTree.Struct.ElementChangedEventArgs args)
    {
        Lorvomex.Common.Defs.CResult result = new Lorvomex.Common.Defs.CResult("OnModifiedMpkElement");
        if (null != ((Lorvomex.Common.Defs.DataChangedEventArgs)args).RemoteNotification)
            return result;
        Module1.pho(11611U, (uint)args.Element.Id.IntId, ((Lorvomex.Common.Defs.DataChangedEventArgs)args).ChangeType);
        return result;
    }

    /// <summary>
    /// Lets the cancelable event proceed and stores 1 in fdq, which phz returns.
    /// </summary>
    internal static void phw(object __unnamed000, CancelEventArgs e)
    {
        e.Cancel = false;
        Module1.fdq = 1;
    }

    /// <summary>
    /// Cancels every upgrade attempt it receives, passing a fixed message as the reason, so no
    /// database upgrade proceeds while this handler is attached.
    /// </summary>
    internal static void phx(object __unnamed000, Lorvomex.Common.DAL.StartingUpgradeEventArgs e)
    {
        ((Lorvomex.Common.Defs.SCTCancelEventArgs)e).CancelEvent("Konwersja bazy niedozwolona w module HMF.");
    }

    /// <summary>
    /// Returns fdq, which phw sets to 1.
    /// </summary>
    internal static int phz()
    {
        return Module1.fdq;
    }

    /// <summary>
    /// Writes numeric forms of the WinForms icon and button choices through the two pointers. The
    /// numbers written equal the enum members' own values, and the aliases Error, Warning and
    /// Information share values with Hand, Exclamation and Asterisk, so they hit the same cases. A
    /// value matching no case leaves its target with whatever the caller stored there.
    /// </summary>
    internal static unsafe void pia(MessageBoxButtons buttons, MessageBoxIcon icon, uint *dwIcon, MessageBoxDefaultButton __unnamed003, uint *dwButton)
    {
        switch (icon)
        {
            case MessageBoxIcon.None:
                *dwIcon = 0U;
                break;
            case MessageBoxIcon.Hand:
                *dwIcon = 16U;
                break;
            case MessageBoxIcon.Question:
                *dwIcon = 32U;
                break;
            case MessageBoxIcon.Exclamation:
                *dwIcon = 48U;
                break;
            case MessageBoxIcon.Asterisk:
                *dwIcon = 64U;
                break;
        }
        switch (buttons)
        {
            case MessageBoxButtons.OK:
                *dwButton = 0U;
                break;
            case MessageBoxButtons.OKCancel:
                *dwButton = 1U;
                break;
            case MessageBoxButtons.AbortRetryIgnore:
                *dwButton = 2U;
                break;
            case MessageBoxButtons.YesNoCancel:
                *dwButton = 3U;
                break;
            case MessageBoxButtons.YesNo:
                *dwButton = 4U;
                break;
            case MessageBoxButtons.RetryCancel:
                *dwButton = 5U;
                break;
        }
    }

    /// <summary>
    /// Initializes the user subsystem and installs a new CPasswordPolicy. It returns 1 in every
    /// case and doesn't examine the result of Initialize.
    /// </summary>
    internal static int pii()
    {
        Lorvomex.Common.Users.FUsers.Initialize();
        Lorvomex.Common.Users.FUsers.SetPasswordPolicy(new Lorvomex.Common.Users.CPasswordPolicy());
        return 1;
    }

    /// <summary>
    /// Passes the database pointer, reinterpreted as a CDatabase pointer, to the MFC42 import xbq.
    /// </summary>
    internal static unsafe void pik(CAmDatabase *b)
    {
        xbq((CDatabase*)b);
    }

    /// <summary>
    /// Grants the current user access to one operation, looked up by a fixed identifier, and
    /// returns whatever rbu makes of the accumulated result.
    /// </summary>
    internal static int pip()
    {
        Lorvomex.Common.Defs.CResult result;
        List<Lorvomex.Common.Users.IOperation> list;
        Lorvomex.Common.Defs.IIdentifier identifier;
        Lorvomex.Common.Users.IOperation operation = null;
        identifier = null;
        result = new Lorvomex.Common.Defs.CResult("Dodanie uprawnień modułu HMF");
        // Check folds each call's result into one CResult, and the boolean conversion of that
        // result decides whether to continue.
        result.Check(Lorvomex.Common.Users.FUsers.Initialize());
        if ((bool)result)
        {
            operation = null;
            result.Check(Lorvomex.Common.Users.FEKOperations.GetOperation(new Lorvomex.Common.Defs.CIdentifier("4C909ADD-DD7E-4296-92B4-007718BE8742"), out operation));
            identifier = null;
            result.Check(Lorvomex.Common.Users.FLoginService.GetCurrentUserId(out identifier));
            // This test comes after both GetOperation and GetCurrentUserId, so if the result
            // reports failure after either call, GrantAccess isn't reached.
            if ((bool)result)
            {
                list = new List<Lorvomex.Common.Users.IOperation>();
                list.Add(operation);
                result.Check(Lorvomex.Common.Users.FOPermissions.GrantAccess(identifier, list, true));
            }
        }
        return Module1.rbu(result);
    }

    /// <summary>
    /// Builds a tool-window form, without showing it, that hosts ctrl across its whole client area,
    /// titled formName and no smaller than minX by minY pixels. The caller shows the form and
    /// disposes it, as pix does.
    /// </summary>
    internal static Lorvomex.Common.UI.Controls.SdcForm piw(ref Lorvomex.Common.Dictionaries.UI.SelectDictionaryElementsControl ctrl, string formName, int minX, int minY)
    {
        Lorvomex.Common.UI.Controls.SdcForm result = new Lorvomex.Common.UI.Controls.SdcForm();
        // Layout is suspended while the control and form properties are set and resumed with
        // false, so the pending layout pass is left to run later instead of once per property.
        result.SuspendLayout();
        ctrl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        ctrl.DataSupplier = null;
        ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
        System.Drawing.Point point2 = new System.Drawing.Point(0, 0);
        ctrl.Location = point2;
        ctrl.TabIndex = 0;
        // A base of 6 by 13 with Font scaling is what the form is rescaled against when the system
        // font differs.
        System.Drawing.SizeF sizeF = new System.Drawing.SizeF(6f, 13f);
        result.AutoScaleDimensions = sizeF;
        result.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        // AutoSize lets the form grow to fit the control, while MinimumSize keeps it at least minX
        // by minY.
        result.AutoSize = true;
        result.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        result.MaximizeBox = false;
        result.MinimizeBox = false;
        System.Drawing.Size size = new System.Drawing.Size(minX, minY);
        result.MinimumSize = size;
        result.ShowIcon = false;
        result.ShowInTaskbar = false;
        result.Text = formName;
        result.Controls.Add(ctrl);
        result.ResumeLayout(false);
        return result;
    }

    /// <summary>
    /// Shows a modal dialog for choosing a company bank account, owned by the native window
    /// parentHwnd. *bankAccountElId is both input and output: a nonzero value preselects that
    /// element, and on OK with a selection it receives the chosen element's id and the method
    /// returns 1. Cancel or an empty selection returns 0 and leaves the value unchanged, and errors
    /// go to rbu and also return 0.
    /// </summary>
    internal static unsafe int pix(uint *bankAccountElId, int parentHwnd)
    {
        Lorvomex.Common.Dictionaries.UI.SelectDictionaryElementsControl selectDictionaryElementsControl;
        Lorvomex.Common.UI.Controls.SdcForm sdcForm;
        CLRHMF.WindowWrapper windowWrapper;
        Lorvomex.Common.StructTree.Struct.IElement element;
        Lorvomex.Common.StructTree.Struct.IDict dict = null;
        selectDictionaryElementsControl = null;
        element = null;
        Lorvomex.Common.Defs.CResult result2 = new Lorvomex.Common.Defs.CResult("ShowFirmBankAccountsCMNForm");
        dict = null;
        windowWrapper = null;
        sdcForm = null;
        try
        {
            result2.CheckAndVerify(Lorvomex.Common.Subjects.BankingInfos.FCompanyBankAccounts.GetDict(out dict));
            // A missing dictionary is raised as an exception so that it reaches result2 through
            // the catch below.
            if (null == dict)
                throw new Exception("Nie odnaleziono słownika rachunków bankowych firmy");
            selectDictionaryElementsControl = new Lorvomex.Common.Dictionaries.UI.SelectDictionaryElementsControl();
            selectDictionaryElementsControl.Dictionary = dict;
            // Zero means there is nothing to preselect; a nonzero id is looked up with Guid.Empty
            // as the identifier's Guid part.
            if (0U < *bankAccountElId)
            {
                element = null;
                result2.CheckAndVerify(Lorvomex.Common.StructTree.Struct.FElements.GetElement(new Lorvomex.Common.Defs.CIdentifier((int)*bankAccountElId, Guid.Empty), out element));
                if (null != element)
                    selectDictionaryElementsControl.Element = element;
            }
            // The dialog gets a fixed title and a minimum size of 640 by 400.
            sdcForm = piw(ref selectDictionaryElementsControl, "Rachunki bankowe firmy", 640, 400);
            // parentHwnd arrives as an int, so it goes through IntPtr before being wrapped as the
            // dialog's owner window.
            IntPtr ptr = new IntPtr(parentHwnd);
            windowWrapper = new CLRHMF.WindowWrapper(ptr);
            if (System.Windows.Forms.DialogResult.OK == sdcForm.ShowDialog((IWin32Window)windowWrapper))
            {
                // Only a non-null selection is written back; OK with nothing selected still
                // returns 0.
                if (null != selectDictionaryElementsControl.Element)
                {
                    *(int *)bankAccountElId = selectDictionaryElementsControl.Element.Id.IntId;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // Returns from inside the try still run the finally block, so the form and the
                // wrapper are disposed on every path.
                return 0;
            }
        }
        catch (Exception ex)
        {
            result2.Add(ex);
        }
        finally
        {
            // sdcForm and windowWrapper start as null, so these checks also cover an exception
            // thrown before either was created.
            if (null != sdcForm)
                sdcForm.Dispose();
            if (null != windowWrapper)
            {
                IDisposable disposable = windowWrapper as IDisposable;
                if (null != disposable)
                    disposable.Dispose();
            }
        }
        // Reached after the normal path or a caught exception; when result2 reports an error it is
        // handed to rbu and the method returns 0.
        if (result2.Error)
        {
            rbu(result2);
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Returns fdr.
    /// </summary>
    internal static int piz()
    {
        return Module1.fdr;
    }

    /// <summary>
    /// Maps a base id to a root-joined data path: 16 to SaleDocument, 33 to InventoryDocument and
    /// 45 to ForeignOrderDocument. Any other value gives null, which in turn makes pjc return null.
    /// </summary>
    internal static string pja(short baseId)
    {
        int num = baseId;
        switch (num)
        {
            case 16:
            {
                // The three locals all name the same one-element array, so JoinWithRoot receives
                // an array holding just the document name.
                object[] array = new object[1];
                object[] array2 = array;
                object[] value_ = array2;
                array2[0] = "SaleDocument";
                return Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot(value_);
            }
            case 33:
            {
                object[] array3 = new object[1];
                object[] array4 = array3;
                object[] value_2 = array4;
                array4[0] = "InventoryDocument";
                return Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot(value_2);
            }
            case 45:
            {
                object[] array5 = new object[1];
                object[] array6 = array5;
                object[] value_3 = array6;
                array6[0] = "ForeignOrderDocument";
                return Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot(value_3);
            }
        }
        return null;
    }

    /// <summary>
    /// Resolves the metadata plugin from the Unity container reached through the main application,
    /// in the same way pgt finds its service. It returns null if the application pointer or the
    /// container is missing, or if the resolved object isn't an IMetadataPlugin, and it resolves
    /// anew on each call.
    /// </summary>
    internal static unsafe Sage.PL.Handel.Interfaces.Services.IMetadataPlugin pjb()
    {
        Unity.IUnityContainer unityContainer;
        CAMMainApp* cAMMainApp = *(CAMMainApp**)((byte*)AfxGetModuleState() + 4);
        if (cAMMainApp != (CAMMainApp*)null)
        {
            unityContainer = mnp(wvs(cAMMainApp));
            if (null != unityContainer)
            {
                Unity.Resolution.ResolverOverride[] array = new Unity.Resolution.ResolverOverride[0];
                return unityContainer.Resolve(typeof(Sage.PL.Handel.Interfaces.Services.IMetadataPlugin), (string)null, array) as Sage.PL.Handel.Interfaces.Services.IMetadataPlugin;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds the arguments for running operationName on record id under dataXPath, adding the id
    /// as parameter Id. It returns null instead of throwing when the path or the name is null or
    /// empty, or when id isn't positive, and every caller in this class treats null as nothing to
    /// run.
    /// </summary>
    internal static Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs pjc(string dataXPath, int id, string operationName)
    {
        if (string.IsNullOrEmpty(dataXPath))
        {
            return null;
        }
        if (id <= 0)
        {
            return null;
        }
        if (string.IsNullOrEmpty(operationName))
        {
            return null;
        }
        Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs executeOperationArgs = new Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs(dataXPath, operationName, null, null);
        executeOperationArgs.AddParam("Id", id);
        return executeOperationArgs;
    }

    /// <summary>
    /// Resolves the path from baseId through pja first, so an unmapped base id yields null; pjc(33,
    /// 7, "BeforeIssue") targets the InventoryDocument path with Id 7.
    /// </summary>
    internal static Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs pjc(short baseId, int id, string operationName)
    {
        return pjc(pja(baseId), id, operationName);
    }

    /// <summary>
    /// Asks the metadata plugin whether a document may be issued, returning 1 to allow and 0 to
    /// refuse. Every case where the question can't be asked allows it: IsOleLightMode nonzero, no
    /// plugin, an unmapped baseId or a non-positive id. A null operation result also allows it, and
    /// only a result with CanExecute false gives 0.
    /// </summary>
    internal static int pjd(short baseId, int id, byte byTrybPl, byte byTrybMg)
    {
        if (IsOleLightMode() != 0)
        {
            return 1;
        }
        Sage.PL.Handel.Interfaces.Services.IMetadataPlugin metadataPlugin = pjb();
        if (null == metadataPlugin)
        {
            return 1;
        }
        Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs executeOperationArgs = pjc(baseId, id, "BeforeIssue");
        if (null == executeOperationArgs)
        {
            return 1;
        }
        // The two mode bytes are widened to int before being added, so byTrybPl 2 becomes the int
        // parameter PaymentMode = 2.
        executeOperationArgs.AddParam("PaymentMode", (int)byTrybPl);
        executeOperationArgs.AddParam("InventoryMode", (int)byTrybMg);
        Sage.PL.Common.Metadata.API.DTO.OperationResult operationResult = metadataPlugin.ExecuteOperation(executeOperationArgs);
        bool flag;
        if (null != operationResult)
        {
            flag = operationResult.CanExecute;
        }
        else
        {
            flag = true;
        }
        if (!flag)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Tells the plugin that issuing has finished, passing error as ErrorCode, and ignores the
    /// operation result. Nothing happens when IsOleLightMode is nonzero, when there is no plugin,
    /// or when pjc returns null.
    /// </summary>
    internal static void pje(short baseId, int id, int error)
    {
        if (IsOleLightMode() == 0)
        {
            Sage.PL.Handel.Interfaces.Services.IMetadataPlugin metadataPlugin = pjb();
            if (null != metadataPlugin)
            {
                Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs executeOperationArgs = pjc(baseId, id, "AfterIssue");
                if (null != executeOperationArgs)
                {
                    executeOperationArgs.AddParam("ErrorCode", error);
                    metadataPlugin.ExecuteOperation(executeOperationArgs);
                }
            }
        }
    }

    /// <summary>
    /// Runs AfterCreateSaleDocumentFromZMO on the plugin for document id, using base id 16 so that
    /// the SaleDocument path is chosen. It is skipped under the same conditions as pje, and its
    /// result is ignored.
    /// </summary>
    internal static void pjf(int id)
    {
        if (IsOleLightMode() == 0)
        {
            Sage.PL.Handel.Interfaces.Services.IMetadataPlugin metadataPlugin = pjb();
            if (null != metadataPlugin)
            {
                Sage.PL.Common.Metadata.API.DTO.ExecuteOperationArgs executeOperationArgs = pjc(16, id, "AfterCreateSaleDocumentFromZMO");
                if (null != executeOperationArgs)
                {
                    metadataPlugin.ExecuteOperation(executeOperationArgs);
                }
            }
        }
    }
}
