/*
 * Checks that SettingsViewModel stores edited connection settings only after a connection test
 * through SODApiService passes. The view model and the API client share one test settings service,
 * whose reads return copies; a failed save reports one error through the recording message service
 * and leaves the view model in edit mode, while a passing save stores the edit and makes the view
 * model read-only again.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.SODImport.Services;
using Sage.PL.SODImport.ViewModel;
using Xunit;

namespace Enterprise.Tests.P010
{
    /// <summary>Connection settings: tested against the stand-in before they are saved.</summary>
    [Collection("SOD")]
    public class SettingsViewModelTests : IDisposable
    {
        private readonly SodStandIn _sod = new SodStandIn();

        public void Dispose() => _sod.Dispose();

        [Fact]
        public void Save_KeepsTheStoredSettingsUntilTheConnectionTestPasses()
        {
            // Reads give copies, so edits on the view model reach stored only through a save that
            // succeeds.
            var stored = new TestSettingsService { Settings = _sod.Settings() };
            var messages = new Messages();
            var viewModel = new SettingsViewModel(stored, messages, new SODApiService(stored));

            // Editing starts before the password is changed; after the failed save the view model
            // is expected to stay editable.
            viewModel.EditCommand.Execute();
            viewModel.Settings.ApiPassword = "wrong";
            viewModel.SaveCommand.Execute();

            // The failed test shows exactly one error and leaves the stored password as it was.
            Assert.Equal(new[] { "Błąd połączenia z API SOD." }, messages.Errors);
            Assert.Equal("api-secret", stored.Settings.ApiPassword);
            Assert.False(viewModel.IsReadOnly);

            viewModel.Settings.ApiPassword = "api-secret";
            viewModel.Settings.AutoPrepare = true;
            // The second save uses the correct password, so the test passes and the AutoPrepare
            // change is stored with it; the error list stays at one entry.
            viewModel.SaveCommand.Execute();

            Assert.True(stored.Settings.AutoPrepare);
            Assert.True(viewModel.IsReadOnly);
            Assert.Single(messages.Errors);
        }

        /// <summary>
        /// Records every error text: the ShowError overloads with a caption forward to the
        /// one-argument form so all errors land in one list, messages and warnings answer Ok, and
        /// questions answer Yes.
        /// </summary>
        private sealed class Messages : IShowMessage
        {
            public List<string> Errors { get; } = new List<string>();

            public MessageResult ShowError(string message, object owner = null) { Errors.Add(message); return MessageResult.Ok; }
            public MessageResult ShowError(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null) => ShowError(message);
            public MessageResult ShowError(string message, string caption, object owner) => ShowError(message);
            public MessageResult ShowMessage(string message, object owner = null) => MessageResult.Ok;
            public MessageResult ShowMessage(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.None, object owner = null) => MessageResult.Ok;
            public MessageResult ShowWarning(string message, object owner = null) => MessageResult.Ok;
            public MessageResult ShowWarning(string message, string caption, PossibleResults possibleResults = PossibleResults.Ok, object owner = null) => MessageResult.Ok;
            public MessageResult ShowValidationResultInfo(string caption, ValidationResult result, string header, string okText, string cancelText, MessageType messageType) => MessageResult.Ok;
            public MessageResult ShowQuestion(string message, object owner = null) => MessageResult.Yes;
            public MessageResult ShowQuestion(string message, string caption, PossibleResults possibleResults = PossibleResults.YesNo, object owner = null) => MessageResult.Yes;
        }
    }
}
