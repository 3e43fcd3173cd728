using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>Shows popups built from metadata, and message boxes in the same style.</summary>
    public interface IPopupUIService
    {
        PopupResult Show(PopupServiceArgs serviceArgs, PopupServicePresentationArgs presentationArgs);

        MessageResult ShowMessage(string message, PossibleResults possibleResults, MessageType messageType, PopupServicePresentationArgs presentationArgs);
    }
}
