/*
 * Copies the note text of a document from the DTO into NoticeText on load and back into the DTO on
 * collect.
 */
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO.Notices;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The note of a document: loaded from and collected into the DTO.</summary>
    public class DocumentDetailsNoticeViewModel<T> : DocumentPartViewModel<T> where T : INoticeDTO
    {
        private string noticeText;

        public string NoticeText
        {
            get { return noticeText; }
            set
            {
                // Change notification only fires when the text differs, so loading the same text
                // again raises nothing.
                if (noticeText != value)
                {
                    noticeText = value;
                    OnPropertyChanged(nameof(NoticeText));
                }
            }
        }

        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            NoticeText = dto.NoticeText;
        }

        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            dto.NoticeText = NoticeText;
        }
    }
}
