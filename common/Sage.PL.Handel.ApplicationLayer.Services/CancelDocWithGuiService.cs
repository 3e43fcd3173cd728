using Sage.PL.Handel.Interfaces.Services.Documents;

namespace Sage.PL.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// A document can be cancelled once issued, when it is not being edited, not cancelled already,
    /// not exported to the books and not imported.
    /// </summary>
    public class CancelDocWithGuiService : ICancelDocWithGuiService
    {
        public bool CanCancel(bool isEdited, bool isIssued, bool isCancelled, bool isExported, short docType, bool isImported)
        {
            return !isEdited && isIssued && !isCancelled && !isExported && !isImported;
        }
    }
}
