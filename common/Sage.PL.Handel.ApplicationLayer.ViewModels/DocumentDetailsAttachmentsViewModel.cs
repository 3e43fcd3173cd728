using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO.Attachments;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The files attached to a document: loaded from and collected into the DTO.</summary>
    public class DocumentDetailsAttachmentsViewModel<T> : DocumentPartViewModel<T> where T : IAttachmentsDTO
    {
        private ObservableCollection<IAttachmentDTO> attachments = new ObservableCollection<IAttachmentDTO>();

        public DocumentDetailsAttachmentsViewModel()
        {
            TrackIsObservableCollectionDirty(attachments);
        }

        public ObservableCollection<IAttachmentDTO> Attachments => attachments;

        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            attachments.Clear();
            foreach (var attachment in dto.Attachments ?? new List<IAttachmentDTO>())
            {
                attachments.Add(attachment);
            }
        }

        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            dto.Attachments = attachments.ToList();
        }
    }
}
