namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// Message boxes of the program. The owner, when given, is the window or control the box is
    /// shown over.
    /// </summary>
    public interface IShowMessage
    {
        MessageResult ShowMessage(string message, object owner = null);

        MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null);

        MessageResult ShowError(string message, object owner = null);

        MessageResult ShowError(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null);

        /// <summary>Shows an error with an OK button over <paramref name="owner"/>.</summary>
        MessageResult ShowError(string message, string caption, object owner);

        MessageResult ShowWarning(string message, object owner = null);

        MessageResult ShowWarning(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null);

        /// <summary>Shows the messages of a check under a header; OK stands for okText (go on), Cancel for cancelText (stop).</summary>
        MessageResult ShowValidationResultInfo(string caption, Sage.PL.Common.Interfaces.Validation.ValidationResult result, string header, string okText, string cancelText, MessageType messageType);

        MessageResult ShowQuestion(string message, object owner = null);

        MessageResult ShowQuestion(string message, string caption, PossibleResults possibleResults = PossibleResults.YesNo, object owner = null);
    }
}
