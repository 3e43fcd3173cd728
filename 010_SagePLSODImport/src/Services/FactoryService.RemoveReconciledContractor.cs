/*
 * Removes one BUzgodnienie record for a contractor and reads a BDokumentZk's guid, both through
 * late-bound objects created by XFactory. The removal loads BUzgodnienie with an
 * XUzgodnienieParams filter, deletes at most one match, then releases both COM objects.
 */
using Sage.PL.Common.Interfaces;
using System;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
        #region Metody
        public bool RemoveReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null)
        {
            dynamic BUzgodnienie = XFactory.NewObject("BUzgodnienie");
            dynamic param = XFactory.NewObject("XUzgodnienieParams");
            bool success = false;

            param.typ = 16;
            param.IdNadawcy = -763;
            param.idNasz = contractorId;

            // When foreignId has a value it is the only filter and foreignCode is ignored;
            // otherwise foreignCode is used, even if null.
            if (foreignId != null)
            {
                param.idObcy = foreignId;
            }
            else
            {
                param.kodObcy = foreignCode;
            }

            BUzgodnienie.Load(param);

            // Only the first match (one-based index 1) is deleted; with no match the method
            // returns false.
            if (BUzgodnienie.Count > 0)
            {
                dynamic items = BUzgodnienie.Item(1);

                // A zero result from Delete means success; any other result calls undo on the item
                // and leaves success false.
                if (items.Delete() == 0)
                {
                    success = true;
                }
                else
                {
                    items.undo();
                }
            }
            // The release runs whether or not anything matched or was deleted.
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) System.Runtime.InteropServices.Marshal.ReleaseComObject(param);
            if (System.Runtime.InteropServices.Marshal.IsComObject(BUzgodnienie)) System.Runtime.InteropServices.Marshal.ReleaseComObject(BUzgodnienie);

            return success;
        }

        public Guid GetGuidDocumentZk(int hmId)
        {
            dynamic bDokumentZk = XFactory.NewObject("BDokumentZk");
            Guid result = Guid.Empty;

            // A nonzero result from Load returns Guid.Empty.
            if (bDokumentZk.Load(String.Format("id={0}", hmId)) == 0)
            {
                result = new Guid(bDokumentZk.guid);
            }
            return result;
        }

        #endregion Metody
    }
}
