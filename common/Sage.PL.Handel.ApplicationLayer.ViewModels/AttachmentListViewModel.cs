using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.DTO;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The attachments dialog: the attachments to choose from, the PIN lock and the link expiry in days (empty = none given).</summary>
    public class AttachmentListViewModel : ViewModelBase
    {
        public AttachmentListViewModel(List<AttachmentsListDTO> attachments, bool pinLock, int? linkExpirationDays)
        {
            Attachments = new ObservableCollection<AttachmentsListDTO>(attachments ?? new List<AttachmentsListDTO>());
            PinLock = pinLock;
            LinkExpirationDays = linkExpirationDays;
        }

        public ObservableCollection<AttachmentsListDTO> Attachments { get; }

        public bool PinLock { get; set; }

        public int? LinkExpirationDays { get; set; }
    }
}
