using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.UI.Interfaces.Services;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels.Documents
{
    /// <summary>
    /// A part of a document screen (lines, a line, contractor data, ...). It is initialized with the
    /// document it belongs to, fills itself from the document's DTO and writes itself back into it.
    /// </summary>
    public abstract class DocumentPartViewModel<T> : DirtyCheckViewModel
    {
        public IDocumentBaseViewModel<T> MasterViewModel { get; private set; }

        public ISignalManager SignalManager { get; set; }

        public void Initialize(IDocumentBaseViewModel<T> masterViewModel)
        {
            MasterViewModel = masterViewModel;
            if (SignalManager == null)
            {
                SignalManager = (masterViewModel as DocumentPartViewModel<T>)?.SignalManager;
            }
            OnInitialize(masterViewModel);
        }

        protected virtual void OnInitialize(IDocumentBaseViewModel<T> masterViewModel)
        {
        }

        /// <summary>Fills the part from the DTO without making it dirty.</summary>
        public void LoadData(T dto)
        {
            var suspended = SuspendDirtyCheck;
            SuspendDirtyCheck = true;
            try
            {
                OnLoadData(dto);
            }
            finally
            {
                SuspendDirtyCheck = suspended;
            }
        }

        protected virtual void OnLoadData(T dto)
        {
        }

        public void CollectData(T dto)
        {
            OnCollectData(dto);
        }

        protected virtual void OnCollectData(T dto)
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                MasterViewModel = null;
                SignalManager = null;
            }
        }
    }
}
