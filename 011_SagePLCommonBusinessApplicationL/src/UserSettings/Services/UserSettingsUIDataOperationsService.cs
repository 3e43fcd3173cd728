/*
 * Runs two operations on a user settings element: save under a new name, and delete.
 * CanExecuteOperation and ExecuteOperation pick the operation by name, and any other name gives an
 * error result. Save-as opens a popup whose metadata and layout are built inline. A
 * delegate-backed operations service checks the entered name, and the setting is then stored
 * through the layout settings service. Delete rejects settings that are marked irremovable or have
 * no user id, asks a yes/no question, then removes the setting. Exceptions in either operation
 * become error results that carry the exception message.
 */
using Sage.PL.Common.Metadata.API;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Business.ApplicationLayer.UserSettings.Services
{
    /// <summary>
    /// The same two operation names appear in CanExecuteOperation, ExecuteOperation and
    /// GetOperations, so a new operation must be added to all three.
    /// </summary>
    public class UserSettingsUIDataOperationsService: IDataOperationsService
    {
        /// <summary>
        /// Supplies the predefined settings used for name validation, and saves and removes
        /// settings.
        /// </summary>
        private readonly Sage.PL.Common.Interfaces.ICommonLayoutSettingsService commonLayoutSettingsService;
        private readonly IPopupUIService popupUIService;
        private readonly IDataToValuesService dataToValuesService;
        private readonly XmlCreationService xmlCreationService;

        public UserSettingsUIDataOperationsService(
            Sage.PL.Common.Interfaces.ICommonLayoutSettingsService commonLayoutSettingsService,
            IPopupUIService popupUIService,
            IDataToValuesService dataToValuesService,
            XmlCreationService xmlCreationService)
        {
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.popupUIService = popupUIService;
            this.dataToValuesService = dataToValuesService;
            this.xmlCreationService = xmlCreationService;
        }

        /// <summary>
        /// Reports both known operations as executable without inspecting the data. The type check
        /// on operationArgs.Data happens only at execution, where a wrong type yields a plain false
        /// result.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operationName = operationArgs.OperationName;
            switch(operationName)
            {
                case Const.UserSettingsOperations.UpdateAs: 
                    return new OperationResult(operationArgs, true);
                case "Delete": 
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operationName = operationArgs.OperationName;
            switch(operationName)
            {
                case Const.UserSettingsOperations.UpdateAs:
                    return ExecuteUpdateAs(operationArgs);
                case "Delete":
                    return ExecuteDelete(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Both operations carry the same layout markers. A fresh list is built on each call, so a
        /// caller changing it affects no other caller.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var layout = new[] { "BuildIn", "WithUI" };
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, Const.UserSettingsOperations.UpdateAs, layout),
                new DataOperation(dataXPath, "Delete", layout),
            };
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Rebuilt from the root path on every read, and always yields exactly one path.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                var dataXPath = XPathExtensions.JoinWithRoot("UserSettingsElement");
                return new[] { dataXPath };
            }
        }

        /// <summary>
        /// Reached for any name the switches don't match, so the message includes both the
        /// operation name and the data path.
        /// </summary>
        private static OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        /// <summary>
        /// Shows a one-field naming popup, then saves the element's Value under the entered name.
        /// False means the data was not a settings element or the popup was not confirmed with Ok.
        /// </summary>
        private OperationResult ExecuteUpdateAs(ExecuteOperationArgs operationArgs)
        {
            try
            {
                if (!(operationArgs.Data is UserSettingsElement userSettingsElement))
                {
                    return new OperationResult(operationArgs, false);
                }

                // Data shape for the popup: a single string Name whose validation limits it to 1
                // to 200 characters.
                const string metadata =
                    @"<?xml version=""1.0"" encoding=""utf-8"" ?>
 <ComplexDataMetadata DataType=""Parameters"">
    <Name>Parameters</Name>
    <InnerElements>
        <SimpleDataMetadata DataType=""System.String"">
            <Name>Name</Name>
			<Validation>
				<MinLength>1</MinLength>
				<MaxLength>200</MaxLength>
			</Validation>
        </SimpleDataMetadata>
    </InnerElements>
</ComplexDataMetadata>";

                // Popup layout with one focused text field bound to Name inside the Parameters
                // group.
                const string ui =
    @"<?xml version=""1.0"" encoding=""utf-8"" ?>
 <MainGroup DataXPath=""Parameters"" IsHeaderVisible=""false"" IsLabelVisible=""false"" ScrollContent=""true"">
    <TopToolbar></TopToolbar>
    <BottomToolbar></BottomToolbar>
    <LabelWithText DataXPath=""Name"" VisibleName=""Nazwa"" IsFocused=""true"" />
</MainGroup>";

                // Read once, before the popup opens. The validation delegate closes over this
                // collection, so every validation pass checks against the same snapshot.
                var collPredefine = commonLayoutSettingsService.ReadPredefineLayoutSettings(userSettingsElement.App, userSettingsElement.SettingKey);

                var dataName = XPathExtensions.JoinWithRoot("Parameters");

                // The key the popup's operations service uses to find the validation delegate. Its
                // path must match dataName used inside the delegate.
                var dataValidationOperation = new DataOperation(dataName, "Validation", "");

                // Adds field messages rather than throwing. For example, a name of only spaces
                // reports an empty name, and a predefined name typed in different letter case is
                // still reported as reserved, because the comparison ignores case.
                Func<ExecuteOperationArgs, OperationResult> delValidation = (args) =>
                {
                    var result = new OperationResult(args);

                    var nameXPath = XPathExtensions.Join(dataName, "Name");
                    var nameValue = (string)dataToValuesService.GetValueByXPath(args.Data, nameXPath, typeof(string));
                    if (string.IsNullOrWhiteSpace(nameValue))
                    {
                        result.Messages.Add(new DataFieldMessage($"Nazwa układu kolumn nie może być pusta.", nameXPath, MessageSeverity.Error));
                    }
                    else if (collPredefine.FirstOrDefault(x => x.SettingName.Equals(nameValue, StringComparison.InvariantCultureIgnoreCase)) != null)
                    {
                        result.Messages.Add(new DataFieldMessage($"Nazwa '{nameValue}' jest zarezerwowana dla predefiniowanego układu kolumn.", nameXPath, MessageSeverity.Error));
                    }

                    return result;
                };

                // Same path as nameXPath in the delegate, built from the root in one call. It is
                // used both to prefill the name and to read the result.
                var nameValueXPath = XPathExtensions.JoinWithRoot("Parameters", "Name");

                var initialData = xmlCreationService.GetInitialDataFromXml(metadata);

                // Only a setting with a user id gets its current name prefilled. One without a
                // user id starts with an empty name, which validation rejects until a name is
                // typed.
                if (userSettingsElement.UserId != null)
                {
                    dataToValuesService.SetValueByXPath(initialData, nameValueXPath, userSettingsElement.SettingName);
                }

                var servicesArguments = new PopupServiceArgs
                {
                    DataMetadata = metadata,
                    UiMetadata = ui,
                    InitialData = initialData.ToString(),
                    DataOperationsService = new DelegatesToDataOperationsService(
                        new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
                        {
                            {
                                dataValidationOperation, delValidation
                            }
                        }),
                    PossibleButtons = Sage.PL.Common.Interfaces.PossibleResults.OkCancel
                };

                var presentationArgs = new PopupServicePresentationArgs
                {
                    Title = "Zapisywanie układu kolumn",
                    Width = 350,
                    Height = 100
                };

                // Any result other than Ok ends the operation without saving and without changing
                // the element.
                var popupResult = popupUIService.Show(servicesArguments, presentationArgs);
                if (popupResult.OperationResult != Sage.PL.Common.Interfaces.MessageResult.Ok)
                {
                    return new OperationResult(operationArgs, false);
                }

                // Overwrites the element's name in place, so the caller's object carries the saved
                // name.
                userSettingsElement.SettingName = dataToValuesService.GetValueByXPath(popupResult.ResultData, nameValueXPath, null)?.ToString();

                // Stored as the last used setting. Irremovable is set only when the entered name
                // equals the fixed name compared below, ignoring case.
                commonLayoutSettingsService.SaveLayoutSetting(new Sage.PL.Common.Interfaces.Entities.CommonUserSetting
                {
                    App = userSettingsElement.App,
                    UserId = userSettingsElement.UserId,
                    SettingKey = userSettingsElement.SettingKey,
                    SettingName = userSettingsElement.SettingName,
                    LastUsed = true,
                    Irremovable = userSettingsElement.SettingName.Equals("Podstawowy układ kolumn", StringComparison.InvariantCultureIgnoreCase),
                    Value = userSettingsElement.Value
                });

                return new OperationResult(operationArgs, true);
            }
            catch (Exception ex)
            {
                // Failures from the popup, the value lookup or the save all come back as an error
                // result instead of propagating.
                return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error);
            }
        }       

        /// <summary>
        /// Removes the setting after a yes/no question. Rejected settings and any answer other than
        /// Yes return without removing anything.
        /// </summary>
        private OperationResult ExecuteDelete(ExecuteOperationArgs operationArgs)
        {
            try
            {
                if (!(operationArgs.Data is UserSettingsElement userSettingsElement))
                {
                    return new OperationResult(operationArgs, false);
                }

                // Checked before any question is shown, so rejected settings never reach the
                // confirmation popup.
                if (userSettingsElement.Irremovable || userSettingsElement.UserId is null)
                {
                    return new OperationResult(operationArgs, $"Nie można usunąć predefiniowanego układu kolumn.", MessageSeverity.Error);
                }

                var messageService = new PopupServicePresentationArgs
                {
                    Title = "Pytanie",
                    Width = 350,
                    Height = 100
                };

                var messageResult = popupUIService.ShowMessage("Czy chcesz usunąć bieżący układ kolumn?",
                    Sage.PL.Common.Interfaces.PossibleResults.YesNo,
                    Sage.PL.Common.Interfaces.MessageType.Question, 
                    messageService);

                if (messageResult != Sage.PL.Common.Interfaces.MessageResult.Yes)
                {
                    return new OperationResult(operationArgs, false);
                }

                // Copies every field of the element, including its current flags, into the entity
                // passed to removal.
                commonLayoutSettingsService.RemoveLayoutSetting(new Sage.PL.Common.Interfaces.Entities.CommonUserSetting
                {
                    App = userSettingsElement.App,
                    UserId = userSettingsElement.UserId,
                    SettingKey = userSettingsElement.SettingKey,
                    SettingName = userSettingsElement.SettingName,
                    LastUsed = userSettingsElement.LastUsed,
                    Irremovable = userSettingsElement.Irremovable,
                    Value = userSettingsElement.Value
                });

                return new OperationResult(operationArgs, true);
            }
            catch (Exception ex)
            {
                // Same conversion as in save-as: an exception becomes an error result carrying its
                // message.
                return new OperationResult(operationArgs, ex.Message, 
                    MessageSeverity.Error);
            }
        }        
    }
}
