// Stand-in for the line dimensioning module, which is not rebuilt: a table view model of one
// document's lines with no dimension rows. BeginEdit asks the view (StartEditingDocument) and
// marks changes unless cancelled; saving ends the edit (StopEditingDocument).
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public abstract class DimensioningTableViewModel : IDimensioningViewModel
    {
        protected DimensioningTableViewModel(int documentId)
        {
            DocumentId = documentId;
            SaveDocumentItemsCommand = new Prism.Commands.DelegateCommand<object>(view => EndEdit());
        }

        public event EventHandler<StartEditingDocumentEventArgs> StartEditingDocument;

        public event EventHandler<StopEditingDocumentEventArgs> StopEditingDocument;

        public int DocumentId { get; }

        public ObservableCollection<object> Rows { get; } = new ObservableCollection<object>();

        public bool HasChanges { get; private set; }

        public ICommand SaveDocumentItemsCommand { get; }

        public bool BeginEdit()
        {
            var args = new StartEditingDocumentEventArgs(DocumentId);
            StartEditingDocument?.Invoke(this, args);
            HasChanges = !args.Cancel;
            return HasChanges;
        }

        private void EndEdit()
        {
            HasChanges = false;
            StopEditingDocument?.Invoke(this, new StopEditingDocumentEventArgs(DocumentId));
        }
    }
}
