using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>
    /// Shows the user a list of messages (information, warnings, errors) of an operation.
    /// </summary>
    public interface IValidationInfoUIService
    {
        /// <param name="messages">The messages, in the order shown.</param>
        /// <param name="owner">Window the list belongs to, or null for the main window.</param>
        /// <param name="onMessageChosen">Called with the message the user double-clicks; null for none.</param>
        /// <param name="modal">Whether the list is shown modally.</param>
        /// <param name="title">Title of the window.</param>
        void Show(IList<DataFieldMessage> messages, object owner, System.Action<DataFieldMessage> onMessageChosen, bool modal, string title);
    }
}
