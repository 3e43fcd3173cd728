/*
 * Points a record, found by a foreign id or else a foreign code, at the given contractor id,
 * creating the record when the lookup finds none. It works on late-bound objects from XFactory,
 * loads them with the parameter object, and releases all three before returning whether the save
 * succeeded.
 */
using System.Runtime.InteropServices;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
        public bool SetReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null)
        {
            dynamic uma = XFactory.NewObject("BUzgodnienie");
            dynamic uzgodnieniaParams = XFactory.NewObject("XUzgodnienieParams");
            bool result = false;
            uzgodnieniaParams.typ = 16;
            uzgodnieniaParams.IdNadawcy = -763;

            // The lookup filters on the foreign id when one is given, otherwise on the foreign
            // code, which may be null.
            if (foreignId != null)
            {
                uzgodnieniaParams.idObcy = foreignId;
            }
            else
            {
                uzgodnieniaParams.kodObcy = foreignCode;
            }

            uma.Load(uzgodnieniaParams);
            dynamic item;
            if (uma.Count > 0)
            {
                // When matches exist, only the item at index 1 is updated.
                item = uma.Item(1);
                // Edit and Save signal success with 0; a nonzero Edit leaves result false.
                if (item.Edit() == 0)
                {
                    item.idNasz = contractorId;
                    result = item.Save() == 0;
                }
            }
            else
            {
                // The new record repeats the lookup's typ and IdNadawcy values and may carry both
                // the foreign id and code.
                item = uma.AddNew();
                item.typ = 16;
                item.IdNadawcy = -763;
                item.idNasz = contractorId;
                if (foreignId != null)
                {
                    item.idObcy = foreignId;
                }
                if (!string.IsNullOrEmpty(foreignCode))
                {
                    item.kodObcy = foreignCode;
                }

                result = item.Save() == 0;
            }

            // On any failure the item's pending changes are undone.
            if (!result)
            {
                item.undo();
            }

            // The objects are released explicitly; IsComObject skips any that are not COM objects.
            if (Marshal.IsComObject(item)) Marshal.ReleaseComObject(item);
            if (Marshal.IsComObject(uzgodnieniaParams)) Marshal.ReleaseComObject(uzgodnieniaParams);
            if (Marshal.IsComObject(uma)) Marshal.ReleaseComObject(uma);

            return result;
        }
    }
}
