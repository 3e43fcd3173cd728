/*
 * Owns eighteen 12-byte native blocks: a settings container, a contractors container, five aik
 * context menus and eleven ail card-index menus. Each Add...Command method passes a command and
 * name, with the matching block, to AddContextMenuCommand or AddCardIndexContextMenuCommand. Each
 * ...Command method sends a key, an id and a test flag through ContextMenuCommand on the same
 * block, and card-index menus also pass an ids pointer. ClearRegistry empties the blocks but keeps
 * them allocated. Dispose destroys and frees them and nulls every field, after which clearing and
 * releasing both do nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Sage.PL.Handel.Interfaces.HmfInterop;
using std;

internal partial class WPFViewRegistrar : IHmfViewRegistry, IDisposable
{
	/// <summary>
	/// Each pointer field holds a block from Module1.@new(12u) whose three 32-bit words start at
	/// zero, or null if that allocation returned null. ReleaseNativeMembers destroys and frees
	/// these blocks.
	/// </summary>
	private unsafe aij* Settings_;

	/// <summary>
	/// Cleared with Module1.ous, then destroyed with Module1.osf before being freed.
	/// </summary>
	private unsafe yp* Contractors_;

	/// <summary>
	/// The five aik menus are handled alike: commands go in via AddContextMenuCommand and are sent
	/// via ContextMenuCommand without ids. They are cleared with Module1.our and destroyed with
	/// Module1.osb.
	/// </summary>
	private unsafe aik* ContractorMenu_;

	private unsafe aik* ProductMenu_;

	private unsafe aik* ProductInfoMenu_;

	private unsafe aik* OrderMenu_;

	private unsafe aik* SaleMenu_;

	/// <summary>
	/// The eleven ail card-index menus take CardIndexMenuCommand entries and an ids pointer when a
	/// command is sent. Each is destroyed with Module1.orx, but ClearRegistry handles the first
	/// four differently from the last seven.
	/// </summary>
	private unsafe ail* ContractorCardIndexMenu_;

	private unsafe ail* ProductCardIndexMenu_;

	private unsafe ail* EmployeeCardIndexMenu_;

	private unsafe ail* TaxOfficeCardIndexMenu_;

	private unsafe ail* OwnOrderCardIndexMenu_;

	private unsafe ail* ForeignOrderCardIndexMenu_;

	private unsafe ail* SaleDocumentCardIndexMenu_;

	private unsafe ail* PurchaseDocumentCardIndexMenu_;

	private unsafe ail* InventoryDocumentCardIndexMenu_;

	private unsafe ail* PaymentDocumentCardIndexMenu_;

	private unsafe ail* CommissionCardIndexMenu_;

	private bool sortContractors_;

	/// <summary>
	/// Allocates the blocks in reverse field order, from CommissionCardIndexMenu_ up to Settings_.
	/// </summary>
	public unsafe WPFViewRegistrar()
	{
		Settings_ = null;
		Contractors_ = null;
		ContractorMenu_ = null;
		ProductMenu_ = null;
		ProductInfoMenu_ = null;
		OrderMenu_ = null;
		SaleMenu_ = null;
		sortContractors_ = false;
		// Each block follows the same steps: request 12 bytes, zero the words at offsets 0, 4 and
		// 8 only if the pointer is non-null, then store it. A null result is stored as null, and
		// the constructor carries on with the next allocation.
		ail* ptr = (ail*)(Module1.@new(12u));
		if ((long)ptr != 0)
		{
			*(int*)ptr = 0;
			*(int*)((byte*)ptr + 4) = 0;
			*(int*)((byte*)ptr + 8) = 0;
			CommissionCardIndexMenu_ = ptr;
		}
		else
		{
			CommissionCardIndexMenu_ = null;
		}
		ail* ptr2 = (ail*)(Module1.@new(12u));
		if ((long)ptr2 != 0)
		{
			*(int*)ptr2 = 0;
			*(int*)((byte*)ptr2 + 4) = 0;
			*(int*)((byte*)ptr2 + 8) = 0;
			PaymentDocumentCardIndexMenu_ = ptr2;
		}
		else
		{
			PaymentDocumentCardIndexMenu_ = null;
		}
		ail* ptr3 = (ail*)(Module1.@new(12u));
		if ((long)ptr3 != 0)
		{
			*(int*)ptr3 = 0;
			*(int*)((byte*)ptr3 + 4) = 0;
			*(int*)((byte*)ptr3 + 8) = 0;
			InventoryDocumentCardIndexMenu_ = ptr3;
		}
		else
		{
			InventoryDocumentCardIndexMenu_ = null;
		}
		ail* ptr4 = (ail*)(Module1.@new(12u));
		if ((long)ptr4 != 0)
		{
			*(int*)ptr4 = 0;
			*(int*)((byte*)ptr4 + 4) = 0;
			*(int*)((byte*)ptr4 + 8) = 0;
			PurchaseDocumentCardIndexMenu_ = ptr4;
		}
		else
		{
			PurchaseDocumentCardIndexMenu_ = null;
		}
		ail* ptr5 = (ail*)(Module1.@new(12u));
		if ((long)ptr5 != 0)
		{
			*(int*)ptr5 = 0;
			*(int*)((byte*)ptr5 + 4) = 0;
			*(int*)((byte*)ptr5 + 8) = 0;
			SaleDocumentCardIndexMenu_ = ptr5;
		}
		else
		{
			SaleDocumentCardIndexMenu_ = null;
		}
		ail* ptr6 = (ail*)(Module1.@new(12u));
		if ((long)ptr6 != 0)
		{
			*(int*)ptr6 = 0;
			*(int*)((byte*)ptr6 + 4) = 0;
			*(int*)((byte*)ptr6 + 8) = 0;
			ForeignOrderCardIndexMenu_ = ptr6;
		}
		else
		{
			ForeignOrderCardIndexMenu_ = null;
		}
		ail* ptr7 = (ail*)(Module1.@new(12u));
		if ((long)ptr7 != 0)
		{
			*(int*)ptr7 = 0;
			*(int*)((byte*)ptr7 + 4) = 0;
			*(int*)((byte*)ptr7 + 8) = 0;
			OwnOrderCardIndexMenu_ = ptr7;
		}
		else
		{
			OwnOrderCardIndexMenu_ = null;
		}
		ail* ptr8 = (ail*)(Module1.@new(12u));
		if ((long)ptr8 != 0)
		{
			*(int*)ptr8 = 0;
			*(int*)((byte*)ptr8 + 4) = 0;
			*(int*)((byte*)ptr8 + 8) = 0;
			TaxOfficeCardIndexMenu_ = ptr8;
		}
		else
		{
			TaxOfficeCardIndexMenu_ = null;
		}
		ail* ptr9 = (ail*)(Module1.@new(12u));
		if ((long)ptr9 != 0)
		{
			*(int*)ptr9 = 0;
			*(int*)((byte*)ptr9 + 4) = 0;
			*(int*)((byte*)ptr9 + 8) = 0;
			EmployeeCardIndexMenu_ = ptr9;
		}
		else
		{
			EmployeeCardIndexMenu_ = null;
		}
		ail* ptr10 = (ail*)(Module1.@new(12u));
		if ((long)ptr10 != 0)
		{
			*(int*)ptr10 = 0;
			*(int*)((byte*)ptr10 + 4) = 0;
			*(int*)((byte*)ptr10 + 8) = 0;
			ProductCardIndexMenu_ = ptr10;
		}
		else
		{
			ProductCardIndexMenu_ = null;
		}
		ail* ptr11 = (ail*)(Module1.@new(12u));
		if ((long)ptr11 != 0)
		{
			*(int*)ptr11 = 0;
			*(int*)((byte*)ptr11 + 4) = 0;
			*(int*)((byte*)ptr11 + 8) = 0;
			ContractorCardIndexMenu_ = ptr11;
		}
		else
		{
			ContractorCardIndexMenu_ = null;
		}
		aik* ptr12 = (aik*)(Module1.@new(12u));
		if ((long)ptr12 != 0)
		{
			*(int*)ptr12 = 0;
			*(int*)((byte*)ptr12 + 4) = 0;
			*(int*)((byte*)ptr12 + 8) = 0;
			ProductInfoMenu_ = ptr12;
		}
		else
		{
			ProductInfoMenu_ = null;
		}
		aik* ptr13 = (aik*)(Module1.@new(12u));
		if ((long)ptr13 != 0)
		{
			*(int*)ptr13 = 0;
			*(int*)((byte*)ptr13 + 4) = 0;
			*(int*)((byte*)ptr13 + 8) = 0;
			ContractorMenu_ = ptr13;
		}
		else
		{
			ContractorMenu_ = null;
		}
		aik* ptr14 = (aik*)(Module1.@new(12u));
		if ((long)ptr14 != 0)
		{
			*(int*)ptr14 = 0;
			*(int*)((byte*)ptr14 + 4) = 0;
			*(int*)((byte*)ptr14 + 8) = 0;
			ProductMenu_ = ptr14;
		}
		else
		{
			ProductMenu_ = null;
		}
		aik* ptr15 = (aik*)(Module1.@new(12u));
		if ((long)ptr15 != 0)
		{
			*(int*)ptr15 = 0;
			*(int*)((byte*)ptr15 + 4) = 0;
			*(int*)((byte*)ptr15 + 8) = 0;
			OrderMenu_ = ptr15;
		}
		else
		{
			OrderMenu_ = null;
		}
		aik* ptr16 = (aik*)(Module1.@new(12u));
		if ((long)ptr16 != 0)
		{
			*(int*)ptr16 = 0;
			*(int*)((byte*)ptr16 + 4) = 0;
			*(int*)((byte*)ptr16 + 8) = 0;
			SaleMenu_ = ptr16;
		}
		else
		{
			SaleMenu_ = null;
		}
		// Contractors_ has the same 12-byte zeroed layout as the menus, so ClearRegistry can read
		// its first two words the same way.
		yp* ptr17 = (yp*)(Module1.@new(12u));
		if ((long)ptr17 != 0)
		{
			*(int*)ptr17 = 0;
			*(int*)((byte*)ptr17 + 4) = 0;
			*(int*)((byte*)ptr17 + 8) = 0;
			Contractors_ = ptr17;
		}
		else
		{
			Contractors_ = null;
		}
		aij* ptr18 = (aij*)(Module1.@new(12u));
		if ((long)ptr18 != 0)
		{
			*(int*)ptr18 = 0;
			*(int*)((byte*)ptr18 + 4) = 0;
			*(int*)((byte*)ptr18 + 8) = 0;
			Settings_ = ptr18;
		}
		else
		{
			Settings_ = null;
		}
	}

	/// <summary>
	/// Reached from Dispose(true). It does nothing beyond ReleaseNativeMembers, so both Dispose
	/// paths free the same memory.
	/// </summary>
	private void DisposeManaged()
	{
		ReleaseNativeMembers();
	}

	/// <summary>
	/// For each non-null field, runs the type-specific Module1 teardown on the contents. It then
	/// returns the block to Module1.@delete with the same 12-byte size used for allocation.
	/// </summary>
	private unsafe void ReleaseNativeMembers()
	{
		aij* ptr = Settings_;
		// This check skips a block whose allocation returned null or which has already been
		// released.
		if ((long)ptr != 0)
		{
			// Teardown has to come before @delete, because the teardown receives the block's
			// address, which is no longer valid after @delete.
			Module1.osi(ptr);
			Module1.@delete(ptr, 12u);
		}
		yp* ptr2 = Contractors_;
		if ((long)ptr2 != 0)
		{
			Module1.osf(ptr2);
			Module1.@delete(ptr2, 12u);
		}
		aik* ptr3 = ContractorMenu_;
		if ((long)ptr3 != 0)
		{
			Module1.osb(ptr3);
			Module1.@delete(ptr3, 12u);
		}
		aik* ptr4 = ProductMenu_;
		if ((long)ptr4 != 0)
		{
			Module1.osb(ptr4);
			Module1.@delete(ptr4, 12u);
		}
		aik* ptr5 = ProductInfoMenu_;
		if ((long)ptr5 != 0)
		{
			Module1.osb(ptr5);
			Module1.@delete(ptr5, 12u);
		}
		aik* ptr6 = OrderMenu_;
		if ((long)ptr6 != 0)
		{
			Module1.osb(ptr6);
			Module1.@delete(ptr6, 12u);
		}
		aik* ptr7 = SaleMenu_;
		if ((long)ptr7 != 0)
		{
			Module1.osb(ptr7);
			Module1.@delete(ptr7, 12u);
		}
		ail* ptr8 = ContractorCardIndexMenu_;
		if ((long)ptr8 != 0)
		{
			Module1.orx(ptr8);
			Module1.@delete(ptr8, 12u);
		}
		ail* ptr9 = ProductCardIndexMenu_;
		if ((long)ptr9 != 0)
		{
			Module1.orx(ptr9);
			Module1.@delete(ptr9, 12u);
		}
		ail* employeeMenu = EmployeeCardIndexMenu_;
		if ((long)employeeMenu != 0)
		{
			Module1.orx(employeeMenu);
			Module1.@delete(employeeMenu, 12u);
		}
		ail* taxOfficeMenu = TaxOfficeCardIndexMenu_;
		if ((long)taxOfficeMenu != 0)
		{
			Module1.orx(taxOfficeMenu);
			Module1.@delete(taxOfficeMenu, 12u);
		}
		ail* ptr10 = OwnOrderCardIndexMenu_;
		if ((long)ptr10 != 0)
		{
			Module1.orx(ptr10);
			Module1.@delete(ptr10, 12u);
		}
		ail* ptr11 = ForeignOrderCardIndexMenu_;
		if ((long)ptr11 != 0)
		{
			Module1.orx(ptr11);
			Module1.@delete(ptr11, 12u);
		}
		ail* ptr12 = SaleDocumentCardIndexMenu_;
		if ((long)ptr12 != 0)
		{
			Module1.orx(ptr12);
			Module1.@delete(ptr12, 12u);
		}
		ail* ptr13 = PurchaseDocumentCardIndexMenu_;
		if ((long)ptr13 != 0)
		{
			Module1.orx(ptr13);
			Module1.@delete(ptr13, 12u);
		}
		ail* ptr14 = InventoryDocumentCardIndexMenu_;
		if ((long)ptr14 != 0)
		{
			Module1.orx(ptr14);
			Module1.@delete(ptr14, 12u);
		}
		ail* ptr15 = PaymentDocumentCardIndexMenu_;
		if ((long)ptr15 != 0)
		{
			Module1.orx(ptr15);
			Module1.@delete(ptr15, 12u);
		}
		ail* ptr16 = CommissionCardIndexMenu_;
		if ((long)ptr16 != 0)
		{
			Module1.orx(ptr16);
			Module1.@delete(ptr16, 12u);
		}
		// Nulling every field after freeing means a repeated call, or a ClearRegistry after
		// disposal, skips each block instead of touching freed memory.
		Settings_ = null;
		Contractors_ = null;
		ContractorMenu_ = null;
		ProductMenu_ = null;
		ProductInfoMenu_ = null;
		OrderMenu_ = null;
		SaleMenu_ = null;
		ContractorCardIndexMenu_ = null;
		ProductCardIndexMenu_ = null;
		EmployeeCardIndexMenu_ = null;
		TaxOfficeCardIndexMenu_ = null;
		OwnOrderCardIndexMenu_ = null;
		ForeignOrderCardIndexMenu_ = null;
		SaleDocumentCardIndexMenu_ = null;
		PurchaseDocumentCardIndexMenu_ = null;
		InventoryDocumentCardIndexMenu_ = null;
		PaymentDocumentCardIndexMenu_ = null;
		CommissionCardIndexMenu_ = null;
	}

	/// <summary>
	/// Forwards to the three-argument overload with null as the last argument.
	/// </summary>
	public virtual void AddSettingsView(Type controlType, TreeNode node)
	{
		AddSettingsView(controlType, node, null);
	}

	/// <summary>
	/// Returns the owned pointer without giving up ownership. The pointer is invalid once
	/// ReleaseNativeMembers frees Settings_, and null after disposal or a null allocation.
	/// </summary>
	public unsafe aij* GetSettings()
	{
		return Settings_;
	}

	/// <summary>
	/// The five Add...Command and ...Command pairs below differ only in which aik block they pass.
	/// </summary>
	public virtual unsafe void AddContractorCommand(MenuCommand command, string name)
	{
		AddContextMenuCommand(ContractorMenu_, command, name);
	}

	/// <summary>
	/// The U1 attributes marshal the result and test as single bytes. key, id and test reach
	/// ContextMenuCommand unchanged, and its result is returned as is.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ContractorCommand(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ContractorMenu_, key, id, test);
	}

	public virtual unsafe void AddProductCommand(MenuCommand command, string name)
	{
		AddContextMenuCommand(ProductMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ProductCommand(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ProductMenu_, key, id, test);
	}

	public virtual unsafe void AddProductInfoCommand(MenuCommand command, string name)
	{
		AddContextMenuCommand(ProductInfoMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ProductInfoCommand(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ProductInfoMenu_, key, id, test);
	}

	public virtual unsafe void AddOrderCommand(MenuCommand command, string name)
	{
		AddContextMenuCommand(OrderMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool OrderCommand(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(OrderMenu_, key, id, test);
	}

	public virtual unsafe void AddSaleCommand(MenuCommand command, string name)
	{
		AddContextMenuCommand(SaleMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool SaleCommand(int key, uint id, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(SaleMenu_, key, id, test);
	}

	/// <summary>
	/// The eleven card-index pairs below share this shape and differ only in which ail block they
	/// pass.
	/// </summary>
	public virtual unsafe void AddContractorCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(ContractorCardIndexMenu_, command, name);
	}

	/// <summary>
	/// ids is passed as a raw pointer to the five-argument ContextMenuCommand overload, and nothing
	/// here reads or frees it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ContractorCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ContractorCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddProductCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(ProductCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ProductCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ProductCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddEmployeeCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(EmployeeCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool EmployeeCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(EmployeeCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddTaxOfficeCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(TaxOfficeCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool TaxOfficeCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(TaxOfficeCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddOwnOrderCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(OwnOrderCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool OwnOrderCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(OwnOrderCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddForeignOrderCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(ForeignOrderCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool ForeignOrderCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(ForeignOrderCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddSaleDocumentCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(SaleDocumentCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool SaleDocumentCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(SaleDocumentCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddPurchaseDocumentCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(PurchaseDocumentCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool PurchaseDocumentCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(PurchaseDocumentCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddInventoryDocumentCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(InventoryDocumentCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool InventoryDocumentCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(InventoryDocumentCardIndexMenu_, key, id, ids, test);
	}

	public virtual unsafe void AddPaymentDocumentCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(PaymentDocumentCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool PaymentDocumentCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(PaymentDocumentCardIndexMenu_, key, id, ids, test);
	}

	/// <summary>
	/// CommissionCardIndexMenu_ is the first block the constructor allocates and the last one
	/// ReleaseNativeMembers frees.
	/// </summary>
	public virtual unsafe void AddCommissionCardIndexCommand(CardIndexMenuCommand command, string name)
	{
		AddCardIndexContextMenuCommand(CommissionCardIndexMenu_, command, name);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool CommissionCardIndexCommand(int key, uint id, uv* ids, [MarshalAs(UnmanagedType.U1)] bool test)
	{
		return ContextMenuCommand(CommissionCardIndexMenu_, key, id, ids, test);
	}

	/// <summary>
	/// Empties the containers but leaves each block allocated and each field set, and skips null
	/// fields.
	/// </summary>
	public virtual unsafe void ClearRegistry()
	{
		aij* ptr = Settings_;
		if ((long)ptr != 0)
		{
			Module1.oqv(ptr);
		}
		yp* ptr2 = Contractors_;
		if ((long)ptr2 != 0)
		{
			// Passes the first two words and the block to Module1.ous, then copies the first word
			// into the second so they are equal afterwards; the third word is left as is. On a
			// fresh block all three words are 0, so nothing changes.
			Module1.ous(*(int*)ptr2, *(int*)((byte*)ptr2 + 4), (aip*)ptr2);
			*(int*)((byte*)ptr2 + 4) = *(int*)ptr2;
		}
		aik* ptr3 = ContractorMenu_;
		if ((long)ptr3 != 0)
		{
			// The five aik menus use the same two-word step through Module1.our.
			Module1.our(*(int*)ptr3, *(int*)((byte*)ptr3 + 4), (aiv*)ptr3);
			*(int*)((byte*)ptr3 + 4) = *(int*)ptr3;
		}
		aik* ptr4 = ProductMenu_;
		if ((long)ptr4 != 0)
		{
			Module1.our(*(int*)ptr4, *(int*)((byte*)ptr4 + 4), (aiv*)ptr4);
			*(int*)((byte*)ptr4 + 4) = *(int*)ptr4;
		}
		aik* ptr5 = ProductInfoMenu_;
		if ((long)ptr5 != 0)
		{
			Module1.our(*(int*)ptr5, *(int*)((byte*)ptr5 + 4), (aiv*)ptr5);
			*(int*)((byte*)ptr5 + 4) = *(int*)ptr5;
		}
		aik* ptr6 = OrderMenu_;
		if ((long)ptr6 != 0)
		{
			Module1.our(*(int*)ptr6, *(int*)((byte*)ptr6 + 4), (aiv*)ptr6);
			*(int*)((byte*)ptr6 + 4) = *(int*)ptr6;
		}
		aik* ptr7 = SaleMenu_;
		if ((long)ptr7 != 0)
		{
			Module1.our(*(int*)ptr7, *(int*)((byte*)ptr7 + 4), (aiv*)ptr7);
			*(int*)((byte*)ptr7 + 4) = *(int*)ptr7;
		}
		ail* ptr8 = ContractorCardIndexMenu_;
		if ((long)ptr8 != 0)
		{
			// The first four card-index menus use the same two-word step through Module1.ouq.
			Module1.ouq(*(int*)ptr8, *(int*)((byte*)ptr8 + 4), (ait*)ptr8);
			*(int*)((byte*)ptr8 + 4) = *(int*)ptr8;
		}
		ail* ptr9 = ProductCardIndexMenu_;
		if ((long)ptr9 != 0)
		{
			Module1.ouq(*(int*)ptr9, *(int*)((byte*)ptr9 + 4), (ait*)ptr9);
			*(int*)((byte*)ptr9 + 4) = *(int*)ptr9;
		}
		ail* ptr10 = EmployeeCardIndexMenu_;
		if ((long)ptr10 != 0)
		{
			Module1.ouq(*(int*)ptr10, *(int*)((byte*)ptr10 + 4), (ait*)ptr10);
			*(int*)((byte*)ptr10 + 4) = *(int*)ptr10;
		}
		ail* ptr11 = TaxOfficeCardIndexMenu_;
		if ((long)ptr11 != 0)
		{
			Module1.ouq(*(int*)ptr11, *(int*)((byte*)ptr11 + 4), (ait*)ptr11);
			*(int*)((byte*)ptr11 + 4) = *(int*)ptr11;
		}
		// The other seven card-index menus each go through one Module1.opr call, and this method
		// does not touch their words.
		ail* ptr12 = OwnOrderCardIndexMenu_;
		if ((long)ptr12 != 0)
		{
			Module1.opr(ptr12);
		}
		ail* ptr13 = ForeignOrderCardIndexMenu_;
		if ((long)ptr13 != 0)
		{
			Module1.opr(ptr13);
		}
		ail* ptr14 = SaleDocumentCardIndexMenu_;
		if ((long)ptr14 != 0)
		{
			Module1.opr(ptr14);
		}
		ail* ptr15 = PurchaseDocumentCardIndexMenu_;
		if ((long)ptr15 != 0)
		{
			Module1.opr(ptr15);
		}
		ail* ptr16 = InventoryDocumentCardIndexMenu_;
		if ((long)ptr16 != 0)
		{
			Module1.opr(ptr16);
		}
		ail* ptr17 = PaymentDocumentCardIndexMenu_;
		if ((long)ptr17 != 0)
		{
			Module1.opr(ptr17);
		}
		ail* ptr18 = CommissionCardIndexMenu_;
		if ((long)ptr18 != 0)
		{
			Module1.opr(ptr18);
		}
	}

	/// <summary>
	/// Both branches release the same native blocks; disposing only decides whether the call goes
	/// through DisposeManaged first.
	/// </summary>
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			DisposeManaged();
			return;
		}
		ReleaseNativeMembers();
	}

	/// <summary>
	/// GC.SuppressFinalize marks the object as needing no finalization, since Dispose(true) has
	/// already freed every block and nulled every field.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
