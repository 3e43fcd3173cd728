/*
 * Static helpers called across a native boundary, in two groups. The first group works on
 * contiguous 16-byte WPFPaneView records keyed by the int at byte offset 12. It copies records
 * with xxo, picks median-of-three or median-of-nine elements, sifts values through a max-heap,
 * copies ranges backward and appends at the end pointer held at offset 4 of a vector-like header.
 * The second group reaches an IUnityContainer through AfxGetModuleState, wvs and mnp, and returns
 * 1 for success or 0 when a link in that chain is null. Through that container or FServiceLocator,
 * these helpers publish company and form state, open card-index forms, answer per-area
 * view-visibility queries and look up users.
 */
using CLRHMF;
using Prism.Events;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.Interfaces;
using Sage.PL.Common.Wpf;
using Sage.PL.Handel.Interfaces;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Handel.Interfaces.Services;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Users;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Unity;
internal partial class Module1
{
	/// <summary>
	/// Passes the slot named by the end pointer (the int at offset 4 of _Array) and _Val to xvb,
	/// then advances that pointer by one 16-byte record. Nothing here checks capacity, so the slot
	/// must already be writable memory.
	/// </summary>
	internal static unsafe void pbu(std.ajk* _Array, WPFPaneView* _Val)
	{
		xvb((WPFPaneView*)((*(int*)((nint)_Array + 4))), _Val);
		*(int*)((nint)_Array + 4) = *(int*)((nint)_Array + 4) + 16;
	}
	/// <summary>
	/// Same append pattern for WPFSettingsView, whose records are 28 bytes wide here, so the end
	/// pointer moves by 28.
	/// </summary>
	internal static unsafe void pbv(std.ajo* _Array, WPFSettingsView* _Val)
	{
		xyn((WPFSettingsView*)((*(int*)((nint)_Array + 4))), _Val);
		*(int*)((nint)_Array + 4) = *(int*)((nint)_Array + 4) + 28;
	}
	/// <summary>
	/// Same as pbu, except that the slot is filled through mxi instead of xvb.
	/// </summary>
	internal static unsafe void pbz(std.ajk* _Array, WPFPaneView* _Val)
	{
		mxi((WPFPaneView*)((*(int*)((nint)_Array + 4))), _Val);
		*(int*)((nint)_Array + 4) = *(int*)((nint)_Array + 4) + 16;
	}
	/// <summary>
	/// Copies one 16-byte record. The two leading 4-byte members go through wvb and the ints at
	/// offsets 8 and 12 are copied directly. It returns _Dest so that calls can be chained.
	/// </summary>
	internal static unsafe WPFPaneView* xxo(WPFPaneView* _Dest, WPFPaneView* _Source)
	{
		wvb((ATL.er*)_Dest, (ATL.er*)_Source);
		wvb((ATL.er*)((nint)_Dest + 4), (ATL.er*)((nint)_Source + 4));
		*(int*)((nint)_Dest + 8) = *(int*)((nint)_Source + 8);
		*(int*)((nint)_Dest + 12) = *(int*)((nint)_Source + 12);
		return _Dest;
	}
	/// <summary>
	/// Feeds triples to pdb so that a pivot candidate gathers at _Mid; _Last points at the final
	/// element, not one past it. Above 40 elements it spreads nine samples. With count 80, step is
	/// 81&gt;&gt;3 = 10, giving triples First/+10/+20, Mid-10/Mid/Mid+10 and Last-20/Last-10/Last,
	/// and then the three middles First+10, Mid and Last-10. Smaller ranges use the single triple
	/// First/Mid/Last.
	/// </summary>
	internal static unsafe void pca(WPFPaneView* _First, WPFPaneView* _Mid, WPFPaneView* _Last, std.ain _Pred)
	{
		// Shifting right by 4 divides the byte distance by the 16-byte record size.
		int count = (int)((nint)_Last - (nint)_First >> 4);
		if (40 < count)
		{
			int step = count + 1 >> 3;
			int doubleStepBytes = (step << 1) * 16;
			int stepBytes = step * 16;
			pdb(_First, (WPFPaneView*)((nint)_First + stepBytes), (WPFPaneView*)((nint)_First + doubleStepBytes), _Pred);
			pdb((WPFPaneView*)((nint)_Mid - stepBytes), _Mid, (WPFPaneView*)((nint)_Mid + stepBytes), _Pred);
			WPFPaneView* lastMid = (WPFPaneView*)((nint)_Last - stepBytes);
			pdb((WPFPaneView*)((nint)_Last - doubleStepBytes), lastMid, _Last, _Pred);
			pdb((WPFPaneView*)((nint)_First + stepBytes), _Mid, lastMid, _Pred);
		}
		else
		{
			pdb(_First, _Mid, _Last, _Pred);
		}
	}
	/// <summary>
	/// Less-than comparison on the int at offset 12; the predicate pointer is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool pcb(std.ain* predicate, WPFPaneView* _Left, WPFPaneView* _Right)
	{
		return *(int*)((nint)_Left + 12) < *(int*)((nint)_Right + 12);
	}
	internal static unsafe void pcc(WPFPaneView* _Left, WPFPaneView* _Right)
	{
		pdc(_Left, _Right);
	}
	/// <summary>
	/// Fills the two-int pair at result with the pointer values stored in *_Val1 and *_Val2, and
	/// returns result.
	/// </summary>
	internal static unsafe std.ajp* pcd(std.ajp* result, WPFPaneView** _Val1, WPFPaneView** _Val2)
	{
		*(int*)((nint)result) = *(int*)((nint)_Val1);
		*(int*)((nint)result + 4) = *(int*)((nint)_Val2);
		return result;
	}
	/// <summary>
	/// Sifts the hole at _Hole down a max-heap of _Bottom records, moving the child with the larger
	/// key up (the right child on ties). pde then raises _Val from the final hole, but no higher
	/// than the original hole.
	/// </summary>
	internal static unsafe void pce(WPFPaneView* _First, int _Hole, int _Bottom, WPFPaneView* _Val, std.ain _Pred)
	{
		int top = _Hole;
		int index = _Hole;
		// Indices below this value have both children inside the heap. For example, _Bottom 6
		// gives 2, so holes 0 and 1 descend inside the loop.
		int maxNonLeaf = _Bottom - 1 >> 1;
		while (index < maxNonLeaf)
		{
			index = index * 2 + 2;
			WPFPaneView* child = (WPFPaneView*)((nint)_First + index * 16);
			// child - 4 is the key of the left sibling, which is offset 12 of the record 16 bytes
			// earlier.
			if (*(int*)((nint)child + 12) < *(int*)((nint)child - 4))
			{
				index = index - 1;
			}
			xxo((WPFPaneView*)((nint)_First + _Hole * 16), (WPFPaneView*)((nint)_First + index * 16));
			_Hole = index;
		}
		// With an even count, the last parent has only a left child, at _Bottom-1, which the loop
		// never reaches; it is moved up here. With _Bottom 6 and the hole at 2, record 5 moves
		// into slot 2.
		if (index == maxNonLeaf && _Bottom % 2 == 0)
		{
			xxo((WPFPaneView*)((nint)_First + _Hole * 16), (WPFPaneView*)((nint)_First + _Bottom * 16 - 16));
			_Hole = _Bottom - 1;
		}
		pde(_First, _Hole, top, _Val, _Pred);
	}
	/// <summary>
	/// Copies [_First, _Last) backward so that the block ends just before _Dest, and returns the
	/// new start. Because it works from the end, the destination may overlap the source when it
	/// lies higher in memory: each record is read before anything overwrites it.
	/// </summary>
	internal static unsafe WPFPaneView* pcg(WPFPaneView* _First, WPFPaneView* _Last, WPFPaneView* _Dest)
	{
		WPFPaneView* dest = _Dest;
		WPFPaneView* source = _Last;
		while ((nint)source != (nint)_First)
		{
			source = (WPFPaneView*)((nint)source - 16);
			dest = (WPFPaneView*)((nint)dest - 16);
			xxo(dest, source);
		}
		return dest;
	}
	internal static unsafe WPFSettingsView* pch(WPFSettingsView* _Arg)
	{
		return _Arg;
	}
	/// <summary>
	/// Forwards the slot and value to oov; the allocator plays no part. pcq, pcs and pda follow the
	/// same pattern with xvb, xyn and mxi.
	/// </summary>
	internal static unsafe void pci(std.aix* allocator, WPFSettingsView* _Ptr, WPFSettingsView* _Val)
	{
		oov(_Ptr, _Val);
	}
	internal static unsafe WPFCardIndexMenuItemExt* pcj(WPFCardIndexMenuItemExt* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFMenuItemExt* pcl(WPFMenuItemExt* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFMenuItem* pcn(WPFMenuItem* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFPaneView* pcp(WPFPaneView* _Arg)
	{
		return _Arg;
	}
	internal static unsafe void pcq(std.aip* allocator, WPFPaneView* _Ptr, WPFPaneView* _Val)
	{
		xvb(_Ptr, _Val);
	}
	internal static unsafe WPFSettingsView* pcr(WPFSettingsView* _Arg)
	{
		return _Arg;
	}
	internal static unsafe void pcs(std.aix* allocator, WPFSettingsView* _Ptr, WPFSettingsView* _Val)
	{
		xyn(_Ptr, _Val);
	}
	internal static unsafe WPFCardIndexMenuItemExt* pct(WPFCardIndexMenuItemExt* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFMenuItemExt* pcv(WPFMenuItemExt* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFMenuItem* pcx(WPFMenuItem* _Arg)
	{
		return _Arg;
	}
	internal static unsafe WPFPaneView* pcz(WPFPaneView* _Arg)
	{
		return _Arg;
	}
	internal static unsafe void pda(std.aip* allocator, WPFPaneView* _Ptr, WPFPaneView* _Val)
	{
		mxi(_Ptr, _Val);
	}
	/// <summary>
	/// Compares the keys at offset 12 of first/mid, then mid/last, and calls pdc on each pair found
	/// out of ascending order. It rechecks first/mid only when the mid/last pair triggered pdc.
	/// </summary>
	internal static unsafe void pdb(WPFPaneView* _First, WPFPaneView* _Mid, WPFPaneView* _Last, std.ain _Pred)
	{
		if (*(int*)((nint)_Mid + 12) < *(int*)((nint)_First + 12))
		{
			pdc(_Mid, _First);
		}
		if (*(int*)((nint)_Last + 12) < *(int*)((nint)_Mid + 12))
		{
			pdc(_Last, _Mid);
			if (*(int*)((nint)_Mid + 12) < *(int*)((nint)_First + 12))
			{
				pdc(_Mid, _First);
			}
		}
	}
	internal static unsafe WPFPaneView** pdd(WPFPaneView** _Arg)
	{
		return _Arg;
	}
	/// <summary>
	/// Raises _Val from _Hole toward _Top in a max-heap: while the parent's key is below _Val's
	/// key, the parent is copied down into the hole, and equal keys stop the climb. With parent
	/// keys 4 and then 9 and a _Val key of 7, the 4 moves down, the 9 stops the climb, and _Val
	/// lands in the 4's old slot.
	/// </summary>
	internal static unsafe void pde(WPFPaneView* _First, int _Hole, int _Top, WPFPaneView* _Val, std.ain _Pred)
	{
		int parent = _Hole - 1 >> 1;
		int* valueKey = (int*)((nint)_Val + 12);
		while (_Top < _Hole)
		{
			WPFPaneView* parentItem = (WPFPaneView*)((nint)_First + parent * 16);
			if (!(*(int*)((nint)parentItem + 12) < *valueKey))
			{
				break;
			}
			xxo((WPFPaneView*)((nint)_First + _Hole * 16), parentItem);
			_Hole = parent;
			parent = parent - 1 >> 1;
		}
		xxo((WPFPaneView*)((nint)_First + _Hole * 16), _Val);
	}
	/// <summary>
	/// Moves the top record to _Dest, then rebuilds the heap over the _Last-_First records by
	/// reinserting _Val from the root. _Dest is written before _Val is read, so _Val must not point
	/// at _Dest.
	/// </summary>
	internal static unsafe void pdf(WPFPaneView* _First, WPFPaneView* _Last, WPFPaneView* _Dest, WPFPaneView* _Val, std.ain _Pred)
	{
		xxo(_Dest, _First);
		pce(_First, 0, (int)((nint)_Last - (nint)_First >> 4), _Val, _Pred);
	}
	/// <summary>
	/// Same backward range copy as pcg; the iterator tag only selects this overload.
	/// </summary>
	internal static unsafe WPFPaneView* pdg(WPFPaneView* _First, WPFPaneView* _Last, WPFPaneView* _Dest, std._General_ptr_iterator_tag iteratorTag)
	{
		while ((nint)_Last != (nint)_First)
		{
			_Last = (WPFPaneView*)((nint)_Last - 16);
			_Dest = (WPFPaneView*)((nint)_Dest - 16);
			xxo(_Dest, _Last);
		}
		return _Dest;
	}
	/// <summary>
	/// Runs wdb on _This and, when bit 0 of flags is set, also releases it with delete, passing
	/// size 4. It returns _This in both cases.
	/// </summary>
	internal static unsafe void* pdj(XFactoryWrapper* _This, uint flags)
	{
		wdb(_This);
		if ((flags & 1) != 0)
		{
			delete(_This, 4u);
		}
		return (_This);
	}
	internal static void pdk()
	{
		cys = GUID_NULL;
	}
	internal static void pdl()
	{
		cyq = GUID_NULL;
	}
	/// <summary>
	/// Same pattern as pdj, using peb and size 28.
	/// </summary>
	internal static unsafe void* pea(CLRHMF.HMUser* _This, uint flags)
	{
		peb(_This);
		if ((flags & 1) != 0)
		{
			delete(_This, 28u);
		}
		return (_This);
	}
	/// <summary>
	/// Maps currentIndex out of totalCount linearly onto visibleMin..visibleMax, truncating toward
	/// zero. For example, index 5 of 10 with the range 0..100 gives 100/10*5 = 50. A zero or
	/// negative count returns visibleMin, which avoids dividing by zero. The cast to ushort wraps
	/// values outside 0..65535.
	/// </summary>
	internal static ushort pee(int currentIndex, int totalCount, int visibleMin, int visibleMax)
	{
		int num = totalCount > 0 ? (int)((double)(float)(visibleMax - visibleMin) / (double)(float)totalCount * (float)currentIndex) + visibleMin : visibleMin;
		return (ushort)num;
	}
	/// <summary>
	/// Publishes status through the resolved IEventAggregator and returns 1. It returns 0 when the
	/// application object or its container is missing.
	/// </summary>
	internal static unsafe int pef(CLRHMF.CompanyStateChange status)
	{
		// The int at offset 4 of the module state is taken as the application object; every
		// container-based helper below starts with this same lookup.
		CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		IUnityContainer container;
		if (module != null)
		{
			container = mnp(wvs(module));
			if (container != null)
			{
				new CompanyStateChangePublisher(container.Resolve(typeof(IEventAggregator), null) as IEventAggregator).Publish(status);
				return 1;
			}
		}
		return 0;
	}
	internal static unsafe int peg(CLRHMF.FormStateChange status)
	{
		CAMMainApp* module;
		IUnityContainer container;
		// In OLE light mode, nothing is set and 0 is returned.
		if (IsOleLightMode() == 0)
		{
			module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
			if (module != null)
			{
				container = mnp(wvs(module));
				if (container != null)
				{
					(container.Resolve(typeof(IFormStateInfo), null) as IFormStateInfo).State = status;
					return 1;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Calls mno on the bootstrapper only after mnp reports a container, and then returns 1;
	/// otherwise it returns 0.
	/// </summary>
	internal static unsafe int peh()
	{
		CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		HMBootstrapperWrapper* bootstrapper;
		if (module != null)
		{
			bootstrapper = wvs(module);
			if (mnp(bootstrapper) != null)
			{
				mno(bootstrapper);
				return 1;
			}
		}
		return 0;
	}
	/// <summary>
	/// Stores the licence code in the resolved IRuntimeContext. It returns 1 whenever the context
	/// resolves, even when szLicenceCode is null and nothing is stored.
	/// </summary>
	internal static unsafe int pei(sbyte* szLicenceCode)
	{
		CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		IUnityContainer container;
		IRuntimeContext runtimeContext;
		if (module != null)
		{
			container = mnp(wvs(module));
			if (container != null)
			{
				runtimeContext = container.Resolve(typeof(IRuntimeContext), null) as IRuntimeContext;
				if (runtimeContext != null)
				{
					if (szLicenceCode != null)
					{
						// Exactly three bytes are read regardless of any terminator, so the buffer
						// must hold at least three.
						runtimeContext.ModuleLicenceCode = new string(szLicenceCode, 0, 3);
					}
					return 1;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// These helpers come in pairs per area: pem/pen, peo/pep, peq/per, pes/pet, peu/pev and
	/// pew/pex. The first of a pair returns 0 only when the area reports OnlyNew and the switch is
	/// on. The second returns 1 only when the area is not OnlyOld and the switch is on. With the
	/// switch off the pair gives 1 and 0. With the switch on, OnlyNew gives 0 and 1, OnlyOld gives
	/// 1 and 0, and any other value gives 1 for both.
	/// </summary>
	internal static int pem()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Sprzedaż") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pen()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Sprzedaż") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	internal static int peo()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Magazyn") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pep()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Magazyn") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	internal static int peq()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zakup") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int per()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zakup") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	internal static int pes()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Płatności") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pet()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Płatności") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	internal static int peu()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zamówienia własne") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pev()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zamówienia własne") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	internal static int pew()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zamówienia obce") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pex()
	{
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Zamówienia obce") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// A positive esf forces this helper to 1 and pez to 0 before any service is resolved.
	/// Otherwise the pair follows the pem/pen rules for "Towary".
	/// </summary>
	internal static int pey()
	{
		if (0 < esf)
		{
			return 1;
		}
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Towary") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pez()
	{
		if (0 < esf)
		{
			return 0;
		}
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Towary") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Same as pey/pez, driven by ese and the "Kontrahenci" view.
	/// </summary>
	internal static int pfa()
	{
		if (0 < ese)
		{
			return 1;
		}
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Kontrahenci") == CardIndexViewVisibility.OnlyNew && newFormsCardIndexAvailable)
		{
			return 0;
		}
		return 1;
	}
	internal static int pfb()
	{
		if (0 < ese)
		{
			return 0;
		}
		bool newFormsCardIndexAvailable = FServiceLocator.GetInstance<ICardIndexFeaturesSwitch>().NewFormsCardIndexAvailable;
		ICardIndexViewSelector instance = FServiceLocator.GetInstance<ICardIndexViewSelector>();
		if (instance.GetViewVisibility("Kontrahenci") != CardIndexViewVisibility.OnlyOld && newFormsCardIndexAvailable)
		{
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Opens the named form whenever the container is available; the visibility lookup beforehand
	/// does not affect whether the form opens.
	/// </summary>
	internal static unsafe void pfg()
	{
		FServiceLocator.GetInstance<ICardIndexViewSelector>().GetViewVisibility("Błędne dokumenty z Lorvomex 2.0");
		CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		IUnityContainer container;
		OpenEditFormArgs args;
		if (module != null)
		{
			container = mnp(wvs(module));
			if (container != null)
			{
				args = new OpenEditFormArgs("Błędne dokumenty z Lorvomex 2.0");
				(container.Resolve(typeof(ICardIndexFormsNavigator), null) as ICardIndexFormsNavigator).OpenForm(args);
			}
		}
	}
	/// <summary>
	/// Opens the form only when the waybill switch is on and the view is not OnlyOld. Unlike the
	/// other openers, it takes its switch from IHMFCardIndexFeaturesSwitch.
	/// </summary>
	internal static unsafe void pfo()
	{
		CAMMainApp* module;
		IUnityContainer container;
		OpenEditFormArgs args;
		bool isVisibilityWaybills = FServiceLocator.GetInstance<IHMFCardIndexFeaturesSwitch>().IsVisibilityWaybills;
		if (FServiceLocator.GetInstance<ICardIndexViewSelector>().GetViewVisibility("Listy przewozowe") != CardIndexViewVisibility.OnlyOld && isVisibilityWaybills)
		{
			module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
			if (module != null)
			{
				container = mnp(wvs(module));
				if (container != null)
				{
					args = new OpenEditFormArgs("Listy przewozowe");
					(container.Resolve(typeof(ICardIndexFormsNavigator), null) as ICardIndexFormsNavigator).OpenForm(args);
				}
			}
		}
	}
	/// <summary>
	/// pfp and pfq open their forms whenever the view is not OnlyOld, without any feature switch.
	/// </summary>
	internal static unsafe void pfp()
	{
		if (FServiceLocator.GetInstance<ICardIndexViewSelector>().GetViewVisibility("Cenniki") != CardIndexViewVisibility.OnlyOld)
		{
			CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
			IUnityContainer container;
			OpenEditFormArgs args;
			if (module != null)
			{
				container = mnp(wvs(module));
				if (container != null)
				{
					args = new OpenEditFormArgs("Cenniki");
					(container.Resolve(typeof(ICardIndexFormsNavigator), null) as ICardIndexFormsNavigator).OpenForm(args);
				}
			}
		}
	}
	internal static unsafe void pfq()
	{
		if (FServiceLocator.GetInstance<ICardIndexViewSelector>().GetViewVisibility("Windykacja") != CardIndexViewVisibility.OnlyOld)
		{
			CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
			IUnityContainer container;
			OpenEditFormArgs args;
			if (module != null)
			{
				container = mnp(wvs(module));
				if (container != null)
				{
					args = new OpenEditFormArgs("Windykacja");
					(container.Resolve(typeof(ICardIndexFormsNavigator), null) as ICardIndexFormsNavigator).OpenForm(args);
				}
			}
		}
	}
	/// <summary>
	/// Both services are resolved before the try block, so only failures inside ShowUserSettings
	/// reach the catch, where the exception message is shown.
	/// </summary>
	internal static unsafe void pfs()
	{
		CAMMainApp* module = (CAMMainApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		IUnityContainer container;
		if (module != null)
		{
			container = mnp(wvs(module));
			if (container != null)
			{
				IUserSettingsViewer settingsViewer = container.Resolve(typeof(IUserSettingsViewer), null) as IUserSettingsViewer;
				IShowMessage showMessage = container.Resolve(typeof(IShowMessage), null) as IShowMessage;
				try
				{
					settingsViewer.ShowUserSettings();
				}
				catch (Exception exception)
				{
					showMessage.ShowError(exception.Message, "Wystąpił błąd podczas otwierania ustawień użytkownika", null);
				}
			}
		}
	}
	/// <summary>
	/// Looks up the user by name through CResult.Check. dwId is written only when the result
	/// reports success, and rbu turns the result into the return code.
	/// </summary>
	internal static unsafe int pgc(ATL.er* strUserName, uint* dwId)
	{
		CResult cResult = new CResult("Pobranie danych użytkownika");
		IIdentifier value = null;
		cResult.Check(FUsers.GetUser(new string(wuw((ATL.hl*)strUserName)), out value));
		if ((bool)cResult)
		{
			*(int*)dwId = value.IntId;
		}
		return rbu(cResult);
	}
	/// <summary>
	/// The id is written whenever GetCurrentUserId returns a non-null result object, and rbu
	/// converts that object into the return code.
	/// </summary>
	internal static unsafe int pgd(uint* dwId)
	{
		IResult result = FLoginService.GetCurrentUserId(out var result2);
		if (result != null)
		{
			*(int*)dwId = result2.IntId;
		}
		return rbu(result);
	}
	/// <summary>
	/// Runs pge and always reports 1.
	/// </summary>
	internal static int pgf()
	{
		pge();
		return 1;
	}
	/// <summary>
	/// Returns 0 for users with Integrated authentication. For other known users, it returns 1 when
	/// HasPassword reports a password and 0 otherwise. An unknown name leaves hasPassword true and
	/// returns 1.
	/// </summary>
	internal static unsafe int pgh(ATL.er* strLoginName)
	{
		bool flag = true;
		bool hasPassword = true;
		int result;
		IIdentifier result2;
		FUsers.GetUser(new string(wuw((ATL.hl*)strLoginName)), out result2);
		// This compares by reference, so only the CIdentifier.Empty instance itself counts as not
		// found; pgj compares with Equals instead.
		if (!ReferenceEquals(result2, CIdentifier.Empty))
		{
			FUsers.GetUser(result2, out IUser result3);
			if (result3.Authentication == UserAuthenticationMode.Integrated)
			{
				return 0;
			}
			FUsers.HasPassword(new string(wuw((ATL.hl*)strLoginName)), out hasPassword);
		}
		if (hasPassword == flag)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	/// <summary>
	/// Returns 1 without looking at any argument.
	/// </summary>
	internal static unsafe int pgi(ATL.er* ignoredFirst, ATL.er* ignoredSecond, ATL.er* ignoredThird, [MarshalAs(UnmanagedType.U1)] bool ignoredFlag)
	{
		return 1;
	}
	internal static unsafe int pgj(ATL.er* strLoginName)
	{
		FUsers.GetUser(new string(wuw((ATL.hl*)strLoginName)), out IIdentifier result);
		return result.Equals(CIdentifier.Empty) ? 0 : 1;
	}
	/// <summary>
	/// Three-pointer overload that passes zero for the last three arguments of the six-argument
	/// pgl.
	/// </summary>
	internal static unsafe int pgl(CHMCompany* pCHMCompany, CHMAddress* pCHMAddress, CHMBankAccount* pCHMBank)
	{
		return pgl(pCHMCompany, pCHMAddress, pCHMBank, 0, 0, 0);
	}
	/// <summary>
	/// Reads MaxNumberOfInstance from appSettings. A missing or blank value gives 0 and text that
	/// is not an int gives -1. Any parsed value is returned as is, including zero or a negative
	/// number. For example, "3" gives 3 and "three" gives -1.
	/// </summary>
	internal static int pgo()
	{
		string text = ConfigurationManager.AppSettings["MaxNumberOfInstance"];
		if (string.IsNullOrWhiteSpace(text))
		{
			return 0;
		}
		if (!int.TryParse(text, out var result))
		{
			return -1;
		}
		return result;
	}
	/// <summary>
	/// Returns the process's main window handle cast to int, or 0 when the process has no main
	/// window. GetProcessById throws ArgumentException when no process has that id, so an unknown
	/// id ends in an exception rather than 0.
	/// </summary>
	internal static int pgp(uint processId)
	{
		Process processById = Process.GetProcessById((int)processId);
		if (processById != null && processById.MainWindowHandle != IntPtr.Zero)
		{
			return (int)processById.MainWindowHandle;
		}
		return 0;
	}
	internal static void pgs()
	{
		pie(false);
	}
}
