using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;

namespace Sage.PL.SODImport.ViewModel
{
    /// <summary>
    /// One row of the import list: the short record from SOD, its details once fetched, and the
    /// purchase document prepared (reconciled) from them.
    /// </summary>
    public class ImportItemViewModel : DevExpress.Mvvm.ViewModelBase
    {
        public SODVatNoteShortDTO SODDocumentShort
        {
            get { return GetValue<SODVatNoteShortDTO>(); }
            set { SetValue(value); }
        }

        public SODVatNoteDetailDTO SODDocument
        {
            get { return GetValue<SODVatNoteDetailDTO>(); }
            set { SetValue(value); }
        }

        public PurchaseDocument ReconciledDocument
        {
            get { return GetValue<PurchaseDocument>(); }
            set
            {
                SetValue(value);
                RaisePropertyChanged(nameof(IsPrepared));
            }
        }

        /// <summary>True once the purchase document has been prepared from the details.</summary>
        public bool IsPrepared => ReconciledDocument != null;
    }
}
