/*
 * Keeps the attachments of a document screen in one observable collection. LoadData refills that
 * collection from the DTO, and CollectData writes a copy of it back. The panel's commands add
 * picked files to the collection. The remove, save and open commands act on SelectedAttachment,
 * the state they share. Changes to the collection are registered for dirty tracking in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO.Attachments;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The files attached to a document: loaded from and collected into the DTO; the attachments
    /// panel adds files, removes, saves and opens the selected one.
    /// </summary>
    public class DocumentDetailsAttachmentsViewModel<T> : DocumentPartViewModel<T>, IDocumentDetailsAttachmentsViewModel where T : IAttachmentsDTO
    {
        /// <summary>
        /// The same instance is kept for the whole life of the view model. OnLoadData clears and
        /// refills it rather than replacing it, so the dirty tracking and bindings set up on it
        /// keep working.
        /// </summary>
        private ObservableCollection<IAttachmentDTO> attachments = new ObservableCollection<IAttachmentDTO>();
        private IAttachmentDTO selectedAttachment;

        public DocumentDetailsAttachmentsViewModel()
        {
            TrackIsObservableCollectionDirty(attachments);
            AddNewFileCommand = new DelegateCommand(AddNewFile);
            // Remove returns false and changes nothing when the selection is null or no longer in
            // the list.
            RemoveFileCommand = new DelegateCommand(() => attachments.Remove(SelectedAttachment));
            SaveFileCommand = new DelegateCommand(SaveFile);
            OpenFileCommand = new DelegateCommand(OpenFile);
        }

        /// <summary>The attachment the remove, save and open commands act on.</summary>
        public IAttachmentDTO SelectedAttachment
        {
            get { return selectedAttachment; }
            set
            {
                selectedAttachment = value;
                OnPropertyChanged(nameof(SelectedAttachment));
            }
        }

        public ICommand AddNewFileCommand { get; }

        public ICommand RemoveFileCommand { get; }

        public ICommand SaveFileCommand { get; }

        public ICommand OpenFileCommand { get; }

        public bool CanDeleteFile => SelectedAttachment != null;

        /// <summary>
        /// Opening needs the file content, not only a selection.
        /// </summary>
        public bool CanOpenFile => SelectedAttachment?.File != null;

        /// <summary>Adds the files the user picks, with their content.</summary>
        private void AddNewFile()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true };
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            foreach (var path in dialog.FileNames)
            {
                // The content is read whole into memory when the file is added, so later changes
                // to the file on disk do not reach the attachment.
                attachments.Add(new AttachmentDTO { FileName = Path.GetFileName(path), File = File.ReadAllBytes(path), AddTime = DateTime.Now, TemporaryFilePath = path });
            }
        }

        /// <summary>Writes the selected attachment to the file the user names.</summary>
        private void SaveFile()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { FileName = SelectedAttachment.FileName };
            if (dialog.ShowDialog() == true)
            {
                File.WriteAllBytes(dialog.FileName, SelectedAttachment.File);
            }
        }

        /// <summary>Writes the selected attachment under a unique temporary name and opens it with its program.</summary>
        private void OpenFile()
        {
            // The Guid prefix gives each open its own file, so opening two attachments named
            // "invoice.pdf" writes two separate temporary files.
            var path = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}_{SelectedAttachment.FileName}");
            File.WriteAllBytes(path, SelectedAttachment.File);
            // UseShellExecute lets the operating system choose the program registered for the
            // file's extension.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        public ObservableCollection<IAttachmentDTO> Attachments => attachments;

        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            // Clearing first keeps a reload from duplicating entries. This runs while LoadData has
            // SuspendDirtyCheck set.
            attachments.Clear();
            foreach (var attachment in dto.Attachments ?? new List<IAttachmentDTO>())
            {
                attachments.Add(attachment);
            }
        }

        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            // ToList gives the DTO its own list, so later edits to the collection do not reach the
            // DTO until the next collect.
            dto.Attachments = attachments.ToList();
        }
    }
}
