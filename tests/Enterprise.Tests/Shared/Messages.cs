/*
 * All overloads route through one private Show, which appends a text to Shown and returns Ok. A
 * test can then assert what the user would have been shown, and in what order. Captions, button
 * choices, types and owners are ignored. The ValidationResult dialog records its caption, since it
 * has no message parameter.
 */
using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;

namespace Enterprise.Tests
{
    /// <summary>Message boxes that record what they were asked to show and answer OK.</summary>
    internal class Messages : IShowMessage
    {
        /// <summary>
        /// Texts in call order. The list is public so tests can read it, or clear it between steps.
        /// </summary>
        public List<string> Shown = new List<string>();
        private MessageResult Show(string message) { Shown.Add(message); return MessageResult.Ok; }
        public MessageResult ShowMessage(string message, object owner = null) => Show(message);
        public MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null) => Show(message);
        public MessageResult ShowError(string message, object owner = null) => Show(message);
        public MessageResult ShowError(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null) => Show(message);
        public MessageResult ShowError(string message, string caption, object owner) => Show(message);
        public MessageResult ShowWarning(string message, object owner = null) => Show(message);
        public MessageResult ShowWarning(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null) => Show(message);
        /// <summary>
        /// Records the caption and drops the ValidationResult, header and button texts.
        /// </summary>
        public MessageResult ShowValidationResultInfo(string caption, ValidationResult result, string header, string okText, string cancelText, MessageType messageType) => Show(caption);
        public MessageResult ShowQuestion(string message, object owner = null) => Show(message);
        /// <summary>
        /// Returns Ok even though the default choices are Yes and No.
        /// </summary>
        public MessageResult ShowQuestion(string message, string caption, PossibleResults possibleResults = PossibleResults.YesNo, object owner = null) => Show(message);
    }
}
