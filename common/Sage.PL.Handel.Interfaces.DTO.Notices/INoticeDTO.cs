namespace Sage.PL.Handel.Interfaces.DTO.Notices
{
    /// <summary>
    /// A document with a notice text.
    /// </summary>
    public interface INoticeDTO
    {

        string NoticeText { get; set; }
    }
}
