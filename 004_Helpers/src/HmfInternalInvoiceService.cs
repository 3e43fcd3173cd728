/*
 * Passes internal-invoice requests to native code: one method looks up a document and acts on it,
 * the other decides from four flags whether creation is allowed.
 */
using System.Runtime.InteropServices;

public class HmfInternalInvoiceService : Sage.PL.Handel.Interfaces.HmfInterop.IHmfInternalInvoiceService
{
	public virtual unsafe void CreateAndOpenForDocument(int documentId, short documentBase, [MarshalAs(UnmanagedType.U1)] bool isRelease)
	{
		CDkMainTbl* document = Module1.GetDocument((uint)documentId, (ushort)documentBase);
		if (document != null)
		{
			// isRelease true passes 0 and false passes 1; a document that is not found skips the
			// call.
			int koz = (!isRelease) ? 1 : 0;
			Module1.wxg(document, koz);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool CanCreate([MarshalAs(UnmanagedType.U1)] bool isCanceled, [MarshalAs(UnmanagedType.U1)] bool isIssued, [MarshalAs(UnmanagedType.U1)] bool hasInternalInvoice, [MarshalAs(UnmanagedType.U1)] bool hasRelatedTradeDocuments)
	{
		// Example: issued, not canceled, no internal invoice and no related documents gives true;
		// changing any one flag gives false.
		return isIssued && !isCanceled && !hasInternalInvoice && !hasRelatedTradeDocuments;
	}
}
