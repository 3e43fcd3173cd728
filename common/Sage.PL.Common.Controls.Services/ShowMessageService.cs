using System.Windows;
using Sage.PL.Common.Interfaces;

namespace Sage.PL.Common.Controls.Services
{
    /// <summary>The program's message boxes, as WPF message boxes over the owner's window.</summary>
    public class ShowMessageService : IShowMessage
    {
        private const string DefaultCaption = "Handel";

        public MessageResult ShowMessage(string message, object owner = null)
            => Show(message, DefaultCaption, PossibleResults.Ok, MessageType.Information, MessageResult.None, owner);

        public MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null)
            => Show(message, caption, possibleResults, messageType, defaultResult, owner);

        public MessageResult ShowError(string message, object owner = null)
            => Show(message, DefaultCaption, PossibleResults.Ok, MessageType.Error, MessageResult.None, owner);

        public MessageResult ShowError(string message, string caption, object owner)
            => ShowError(message, caption, PossibleResults.Ok, owner);

        public MessageResult ShowError(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null)
            => Show(message, caption, possibleResults, MessageType.Error, MessageResult.None, owner);

        public MessageResult ShowWarning(string message, object owner = null)
            => Show(message, DefaultCaption, PossibleResults.Ok, MessageType.Warning, MessageResult.None, owner);

        public MessageResult ShowWarning(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null)
            => Show(message, caption, possibleResults, MessageType.Warning, MessageResult.None, owner);

        public MessageResult ShowQuestion(string message, object owner = null)
            => Show(message, DefaultCaption, PossibleResults.YesNo, MessageType.Question, MessageResult.None, owner);

        public MessageResult ShowQuestion(string message, string caption, PossibleResults possibleResults = PossibleResults.YesNo, object owner = null)
            => Show(message, caption, possibleResults, MessageType.Question, MessageResult.None, owner);

        public MessageResult ShowValidationResultInfo(string caption, Sage.PL.Common.Interfaces.Validation.ValidationResult result, string header, string okText, string cancelText, MessageType messageType)
            => Show($"{header}\n\n{string.Join("\n", result.Errors)}\n\nOK: {okText}    Anuluj: {cancelText}", caption, PossibleResults.OkCancel, messageType, MessageResult.Ok, null);

        /// <summary>Shows one message box and maps its answer.</summary>
        public static MessageResult Show(string message, string caption, PossibleResults possibleResults, MessageType messageType, MessageResult defaultResult, object owner)
        {
            var buttons = possibleResults == PossibleResults.OkCancel ? MessageBoxButton.OKCancel
                : possibleResults == PossibleResults.YesNo ? MessageBoxButton.YesNo
                : possibleResults == PossibleResults.YesNoCancel ? MessageBoxButton.YesNoCancel
                : MessageBoxButton.OK;
            var image = messageType == MessageType.Error ? MessageBoxImage.Error
                : messageType == MessageType.Warning ? MessageBoxImage.Warning
                : messageType == MessageType.Question ? MessageBoxImage.Question
                : MessageBoxImage.Information;
            var window = owner as Window ?? (owner is DependencyObject d ? Window.GetWindow(d) : null);
            var answer = window != null
                ? MessageBox.Show(window, message, caption ?? DefaultCaption, buttons, image, ToBoxResult(defaultResult))
                : MessageBox.Show(message, caption ?? DefaultCaption, buttons, image, ToBoxResult(defaultResult));
            switch (answer)
            {
                case MessageBoxResult.OK: return MessageResult.Ok;
                case MessageBoxResult.Yes: return MessageResult.Yes;
                case MessageBoxResult.No: return MessageResult.No;
                case MessageBoxResult.Cancel: return MessageResult.Cancel;
                default: return MessageResult.None;
            }
        }

        private static MessageBoxResult ToBoxResult(MessageResult result)
        {
            switch (result)
            {
                case MessageResult.Ok: return MessageBoxResult.OK;
                case MessageResult.Yes: return MessageBoxResult.Yes;
                case MessageResult.No: return MessageBoxResult.No;
                case MessageResult.Cancel: return MessageBoxResult.Cancel;
                default: return MessageBoxResult.None;
            }
        }
    }
}
