using System.Windows.Input;

namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>The attachments panel of a document: add, remove, save and open a file.</summary>
    public interface IDocumentDetailsAttachmentsViewModel
    {
        ICommand AddNewFileCommand { get; }

        ICommand RemoveFileCommand { get; }

        ICommand SaveFileCommand { get; }

        ICommand OpenFileCommand { get; }

        bool CanDeleteFile { get; }

        bool CanOpenFile { get; }
    }
}
