using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.DTO;

namespace Sage.PL.Handel.Interfaces.Views
{
    /// <summary>The dialog choosing the attachments sent with a document, its PIN lock and link expiry.</summary>
    public interface IAttachmentsListViewer
    {
        bool ShowAttachmentsListDlg(ref List<AttachmentsListDTO> attachments, ref bool pinLock, ref int linkExpirationDays);
    }
}
