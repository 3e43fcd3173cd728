// Stand-in for the line dimensioning module, which is not rebuilt: what the dimensioning views
// use of its table view model.
using System;
using System.Windows.Input;

namespace Sage.PL.Dimensioning.UI.ViewModels
{
    public interface IDimensioningViewModel
    {
        event EventHandler<StartEditingDocumentEventArgs> StartEditingDocument;

        event EventHandler<StopEditingDocumentEventArgs> StopEditingDocument;

        bool HasChanges { get; }

        ICommand SaveDocumentItemsCommand { get; }
    }
}
