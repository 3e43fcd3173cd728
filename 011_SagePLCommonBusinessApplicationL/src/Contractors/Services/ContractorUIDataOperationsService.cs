/*
 * Runs the custom operations of the contractor edit form. It lists which operations fit a given
 * data XPath, reports whether each one may run, and executes it. GetOperations reads the tax-payer
 * settings to choose the status checks and data searches offered on the contractor root, offers a
 * white-list check on bank accounts, and offers select-all and clear-all on group permissions.
 * ExecuteOperation dispatches by operation name. Most handlers rebuild a Contractor through the
 * metadata DTO factory, call a synchronization or checks service with the NIP, REGON or account
 * numbers, write the results or errors back onto the contractor, and return it through GetResult.
 * The "IsEdited" flag in OperationParams decides both whether an operation is available and
 * whether the user is asked before a flag is changed.
 */
namespace Sage.PL.Common.Business.ApplicationLayer.Contractors.Services
{
    using Sage.PL.Common.Business.Infrastructure.Constants;
    using Sage.PL.Common.Business.Interfaces.Metadata.DTO;
    using Sage.PL.Common.Business.Interfaces.Metadata.Enums;
    using Sage.PL.Common.Business.Interfaces.Settings.Enums;
    using Sage.PL.Common.Business.Interfaces.Settings.Repositories;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Metadata.API.DTO;
    using Sage.PL.Common.Metadata.API.Enums;
    using Sage.PL.Common.Metadata.API.Extensions;
    using Sage.PL.Common.Metadata.API.Repositories;
    using Sage.PL.Common.Metadata.API.Services;
    using Sage.PL.Common.Metadata.API.Tools;
    using Sage.PL.Subjects.Interfaces.Contractors.DTO;
    using Sage.PL.Subjects.Interfaces.Contractors.Services;
    using Sage.PL.Subjects.Interfaces.TaxPayer;
    using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;
    using Sage.PL.Subjects.Interfaces.TaxPayer.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Contractor = Sage.PL.Common.Business.Interfaces.Metadata.DTO.Contractor;
    using OperationConstants = Sage.PL.Common.Business.ApplicationLayer.Contractors.Const.ContractorOperations;

    /// <summary>
    /// Implements IDataOperationsService for the three paths returned by DataXPaths. The instance
    /// holds only the injected services in readonly fields, so no result carries over from one
    /// operation call to the next.
    /// </summary>
    public class ContractorUIDataOperationsService : IDataOperationsService
    {
        #region ...Repositories & Services

        /// <summary>
        /// The data to values service
        /// </summary>
        private readonly IDataToValuesService dataToValuesService;

        /// <summary>
        /// Instance of <see cref="IContractorsSynchronizationService"/>.
        /// <para>Class <see cref="IContractorsSynchronizationService"/> impliments communication with web service for pulling data depend on request parameters</para>
        /// </summary>
        private readonly IContractorsSynchronizationService contractorsSynchronizationService;

        /// <summary>
        /// Instance of <see cref="IContractorChecksUIService"/>.
        /// <para>Class <see cref="IContractorChecksUIService"/> impliments communication with web service for pulling contractor data info dependants on request parameters</para>
        /// </summary>
        private readonly IContractorChecksUIService contractorChecksUIService;

        /// <summary>
        /// Instance of <see cref="ITaxPayerSettingsRepository"/>.
        /// <para>Service impliments communication with Taxpayers repository</para>
        /// </summary>
        private readonly ITaxPayerSettingsRepository taxPayerSettingsRepository;

        /// <summary>
        /// The show message
        /// </summary>
        private readonly IShowMessage showMessage;

        /// <summary>
        /// The contractor trade data repository
        /// </summary>
        private readonly IContractorTradeDataRepository contractorTradeDataRepository;

        /// <summary>
        /// Gets the metadata dto factory.
        /// </summary>
        /// <value>
        /// The metadata dto factory.
        /// </value>
        private readonly IMetadataDTOFactory metadataDTOFactory;

        /// <summary>
        /// The parameters repository
        /// </summary>
        private readonly IParametersRepository parametersRepository;

        /// <summary>
        /// The permissions service
        /// </summary>
        private readonly IOperationsPermissionsService permissionsService;

        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ContractorUIDataOperationsService" /> class.
        /// </summary>
        /// <param name="dataToValuesService">The data to values service.</param>
        /// <param name="contractorsSynchronizationService">The contractors synchronization service.</param>
        /// <param name="contractorChecksUIService">The contractor checks UI service.</param>
        /// <param name="taxPayerSettingsRepository">The tax payer settings repository.</param>
        /// <param name="showMessage">The show message.</param>
        /// <param name="metadataDTOFactory">The metadata dto factory.</param>
        /// <param name="parametersRepository">The parameters repository.</param>
        /// <param name="contractorTradeDataRepository">The contractor trade data repository</param>
        /// <param name="permissionsService">User operations permission service</param>
        public ContractorUIDataOperationsService(
            IDataToValuesService dataToValuesService,
            IContractorsSynchronizationService contractorsSynchronizationService,
            IContractorChecksUIService contractorChecksUIService,
            ITaxPayerSettingsRepository taxPayerSettingsRepository,
            IShowMessage showMessage,
            IMetadataDTOFactory metadataDTOFactory,
            IParametersRepository parametersRepository,
            IContractorTradeDataRepository contractorTradeDataRepository,
            IOperationsPermissionsService permissionsService)
        {
            // The dependencies are stored without null checks, so a missing service only shows up
            // when an operation that uses it runs.
            this.dataToValuesService = dataToValuesService;
            this.contractorsSynchronizationService = contractorsSynchronizationService;
            this.contractorChecksUIService = contractorChecksUIService;
            this.taxPayerSettingsRepository = taxPayerSettingsRepository;
            this.showMessage = showMessage;
            this.parametersRepository = parametersRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.contractorTradeDataRepository = contractorTradeDataRepository;
            this.permissionsService = permissionsService;
        }
        #endregion

        /// <summary>
        /// Checks if can execute operation.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>True if <see cref="IDataOperationsService" /> implement operation with name passed in parameters in other case false</returns>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A null OperationParams or a null value under "IsEdited" counts as not editing. The
            // cast expects the stored value to be a bool or null.
            var isEdit = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            switch (operationArgs.OperationName)
            {
                // The VAT, VIES and KAS status checks are always allowed, whatever the edit state.
                // Their confirmation flow adapts to edit mode later, in ProcessStatusVatResult and
                // ProcessViesResult.
                case OperationConstants.CheckStatusInVAT:
                case OperationConstants.CheckStatusInVat_VIES:
                case OperationConstants.CheckStatusInKAS:
                    return new OperationResult(operationArgs, true);

                // The data searches overwrite many contractor fields, so they are enabled only
                // while the form is being edited.
                case OperationConstants.SearchDataInGUS:
                case OperationConstants.SearchDataInKAS:
                    return new OperationResult(operationArgs, isEdit);

                case OperationConstants.CheckWhiteList:
                    // This is the reverse of the searches: the white-list check is allowed only
                    // outside edit mode, and the attached message explains the restriction when
                    // the check is blocked.
                    return new OperationResult(operationArgs, new CanExecuteOperationResultData(!isEdit, "Sprawdzenie można uruchomić po wyjściu z trybu edycji"));

                case OperationConstants.CheckAllContractorGroups:
                case OperationConstants.UnCheckAllContractorGroups:
                    // Permissions are fetched before the edit check, so the permission service is
                    // called even when the outcome is false.
                    List<PermissionData> permissionsData = permissionsService.GetPermissionsData(new List<string> { HMFRights.HMF2406 });
                    // Outside edit mode both group operations are unavailable. In edit mode the
                    // result follows the Access value of the first permission entry returned for
                    // HMFRights.HMF2406, and the message covers the case where access is missing.
                    if (!isEdit)
                    {
                        return new OperationResult(operationArgs, isEdit);
                    }
                    return new OperationResult(operationArgs, new CanExecuteOperationResultData(permissionsData.FirstOrDefault().Access, "Użytkownik nie ma uprawnienia do nadawania grup kontrahentom"));
                default:
                    // Unknown names get the same error result that ExecuteOperation returns for
                    // them.
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Executes the operation.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>
        /// Result <see cref="OperationResult" />
        /// </returns>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case OperationConstants.CheckStatusInVAT:
                case OperationConstants.CheckStatusInVat_VIES:
                case OperationConstants.CheckStatusInKAS:
                    // All three status checks share one entry point, which reads the operation
                    // name again to pick the service.
                    return ExecuteCheckStatus(operationArgs);

                case OperationConstants.SearchDataInGUS:
                    return ExecuteSearchDataInGUS(operationArgs);

                case OperationConstants.SearchDataInKAS:
                    return ExecuteSearchDataInKAS(operationArgs);

                case OperationConstants.CheckWhiteList:
                    return this.ExecuteCheckWhiteList(operationArgs);

                case OperationConstants.CheckAllContractorGroups:
                    // The check flag is written into every HasRight value, so true selects all
                    // groups and false clears them.
                    return this.ExecuteCheckAllContractorGroups(operationArgs, check: true);

                case OperationConstants.UnCheckAllContractorGroups:
                    return this.ExecuteCheckAllContractorGroups(operationArgs, check: false);

                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Returns default result of operation that no implemented.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>Object result of opetraion</returns>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            // Builds an error-severity result whose Polish message names both the operation and
            // the data XPath it was asked for.
            return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Gets the operations.
        /// </summary>
        /// <param name="dataXPath">The data x path.</param>
        /// <returns>
        /// List of avaliable operations
        /// </returns>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operationsList = new List<DataOperation>();
            // Every offered operation is declared with both the BuildIn and the WithUI execution
            // types.
            var resultTypes = new[] { ExecutionTypes.BuildIn, ExecutionTypes.WithUI };

            if (dataXPath == XPathExtensions.JoinWithRoot("Contractor"))
            {
                // The generic CheckStatus is offered only when the setting is none of these four
                // exact values. If the setting is exactly KAS, only CheckStatusInKAS is added
                // below. A setting outside the four gets CheckStatus plus whichever specific
                // checks its flags include.
                if (taxPayerSettingsRepository.TaxPayerCheckStatusServices != TaxPayerCheckStatusServiceType.BrakDanych &&
                    taxPayerSettingsRepository.TaxPayerCheckStatusServices != TaxPayerCheckStatusServiceType.TaxPayerRegistry &&
                    taxPayerSettingsRepository.TaxPayerCheckStatusServices != TaxPayerCheckStatusServiceType.KAS &&
                    taxPayerSettingsRepository.TaxPayerCheckStatusServices != TaxPayerCheckStatusServiceType.OnlyVies)
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckStatus, resultTypes));
                }

                // Each specific check is added on its own HasFlag test, so several checks can
                // appear together for one setting.
                if (taxPayerSettingsRepository.TaxPayerCheckStatusServices.HasFlag(TaxPayerCheckStatusServiceType.TaxPayerRegistry))
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckStatusInVAT, resultTypes));
                }

                if (taxPayerSettingsRepository.TaxPayerCheckStatusServices.HasFlag(TaxPayerCheckStatusServiceType.KAS))
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckStatusInKAS, resultTypes));
                }

                if (taxPayerSettingsRepository.TaxPayerCheckStatusServices.HasFlag(TaxPayerCheckStatusServiceType.OnlyVies))
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckStatusInVat_VIES, resultTypes));
                }

                // The data searches follow the same pattern as the status checks. The generic
                // search, given by the literal name "SearchData", is offered unless the setting is
                // exactly NoData, OnlyGUS or OnlyKas, and the GUS and KAS searches follow their
                // own flags.
                if (taxPayerSettingsRepository.TaxPayerDataProviderServices != TaxPayerDataProviderServiceType.NoData &&
                    taxPayerSettingsRepository.TaxPayerDataProviderServices != TaxPayerDataProviderServiceType.OnlyGUS &&
                    taxPayerSettingsRepository.TaxPayerDataProviderServices != TaxPayerDataProviderServiceType.OnlyKas)
                {
                    operationsList.Add(new DataOperation(dataXPath, "SearchData", resultTypes));
                }

                if (taxPayerSettingsRepository.TaxPayerDataProviderServices.HasFlag(TaxPayerDataProviderServiceType.OnlyGUS))
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.SearchDataInGUS, resultTypes));
                }

                if (taxPayerSettingsRepository.TaxPayerDataProviderServices.HasFlag(TaxPayerDataProviderServiceType.OnlyKas))
                {
                    operationsList.Add(new DataOperation(dataXPath, OperationConstants.SearchDataInKAS, resultTypes));
                }
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot("Contractor", "BankAccounts"))
            {
                // The bank-accounts collection offers only the white-list check, and
                // CanExecuteOperation limits it to non-edit mode.
                operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckWhiteList, resultTypes));
            }
            else if (dataXPath == XPathExtensions.JoinWithRoot("Contractor", "ContractorsGroupPermissions"))
            {
                // Both group operations are always listed for this path. Whether they are enabled
                // is decided by CanExecuteOperation.
                operationsList.Add(new DataOperation(dataXPath, OperationConstants.CheckAllContractorGroups, resultTypes));
                operationsList.Add(new DataOperation(dataXPath, OperationConstants.UnCheckAllContractorGroups, resultTypes));
            }

            // Any other path gets an empty list.
            return operationsList;
        }

        /// <summary>
        /// Returns operation.
        /// </summary>
        /// <param name="dataXPath">The data x path.</param>
        /// <param name="operationName">Name of the operation.</param>
        /// <returns>Operation details.</returns>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            if (CRUDOperations.IsCRUD(operationName))
            {
                // we don't want to handle CRUD operations here because base service handle it
                return null;
            }
            // The lookup searches the list built for the current settings, so an operation those
            // settings don't offer can't be returned for this path.
            return this.GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Datas the x paths.
        /// </summary>
        /// <returns>List of XPaths of resoucres (entity collections) that could be modified by Operation Service</returns>
        public static IList<string> DataXPaths
        {
            get
            {
                // A new array is built on every read. The three paths must match the branches in
                // GetOperations.
                return new[] { XPathExtensions.JoinWithRoot("Contractor"), XPathExtensions.JoinWithRoot("Contractor", "BankAccounts"), XPathExtensions.JoinWithRoot("Contractor", "ContractorsGroupPermissions") };
            }
        }
        /// <summary>
        /// Gets the tax payer status name.
        /// </summary>
        /// <param name="taxPayerStatus">The tax payer status.</param>
        /// <returns><see cref="string"/>Tax payer status Name</returns>
        /// <exception cref="System.InvalidOperationException"></exception>
        private string GetTaxPayerStatusName(TaxPayerStatus taxPayerStatus)
        {
            // The status name is used in two ways: lowercased inside the user message, and stored
            // as-is in WLCheckStatus by the KAS check. Any status other than these three throws.
            // Inside the status-check path, ExecuteCheckStatus catches that and reports it as a
            // service error.
            switch (taxPayerStatus)
            {
                case TaxPayerStatus.Active:
                    return "Czynny";
                case TaxPayerStatus.Exempted:
                    return "Zwolniony";
                case TaxPayerStatus.Unregistered:
                    return "Niezarejestrowany";
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Processes the status vat result.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="statusVat">The status vat.</param>
        /// <param name="contractor">The contractor.</param>
        /// <param name="validAt">The valid at.</param>
        private void ProcessStatusVatResult(ExecuteOperationArgs operationArgs, TaxPayerStatus statusVat, Contractor contractor, DateTime? validAt)
        {
            // Edit mode decides between a yes/no question and a plain message, as in
            // CanExecuteOperation.
            var isEdit = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            // Unregistered produces negative wording and no status name. Active and Exempted
            // produce positive wording followed by the lowercased name.
            var stateStr = statusVat == TaxPayerStatus.Unregistered ? "NIE JEST" : "jest";
            // The date appears only when validAt is given and isn't today. The VAT check passes
            // null, so its message never has a date. A KAS result valid as of yesterday adds "na
            // dzień: " and the short date in the current culture.
            var onDayStr = (validAt == null || validAt.Value.Date == DateTime.Today) ? "" : "na dzień: " + validAt.Value.Date.ToShortDateString();
            var vatStr = statusVat == TaxPayerStatus.Unregistered ? "" : GetTaxPayerStatusName(statusVat).ToLower();
            var message = "Kontrahent posiadający NIP " + contractor.Nip.Value + " " + stateStr + " zarejestrowany " + onDayStr + " jako podatnik VAT " + vatStr + ". ";

            // Exempted counts as not active. For example, a contractor stored as an active VAT
            // payer whose registry status is Exempted is treated as differing.
            var foundStatusDiffer = contractor.VatPayerActive.Value != (statusVat == TaxPayerStatus.Active);
            if (foundStatusDiffer)
            {
                // When the stored flag disagrees, the message ends with a question in edit mode,
                // or with an instruction to edit the contractor otherwise.
                message += Environment.NewLine + Environment.NewLine + (isEdit ?
                    "Czy uaktualnić znacznik 'Podatnik VAT czynny'?" :
                    "Edytuj kontrahenta i uaktualnij znacznik 'Podatnik VAT czynny'.");
            }

            // Only a differing status in edit mode asks a yes/no question. A Yes changes the flag
            // on the contractor, which the caller then returns through GetResult. Every other
            // case, including a matching status in edit mode, shows a plain message.
            if (isEdit && foundStatusDiffer)
            {
                if (showMessage.ShowQuestion(message) == MessageResult.Yes)
                {
                    contractor.VatPayerActive.Value = statusVat == TaxPayerStatus.Active;
                }
            }
            else
            {
                showMessage.ShowMessage(message);
            }
        }

        /// <summary>
        /// Processes the vies result.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="vies">The vies.</param>
        /// <param name="contractor">The contractor.</param>
        private void ProcessViesResult(ExecuteOperationArgs operationArgs, ViesInfoDTO vies, Contractor contractor)
        {
            var isEdit = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            // Same flow as the VAT result, but driven by the VIES Valid flag.
            var stateStr = vies.Valid ? "posiada aktywny numer" : "NIE MA aktywnego numeru";
            var message = "Kontrahent posiadający NIP " + contractor.Nip.Value + " " + stateStr + " VAT (VIES). ";

            // The registered data returned by VIES is shown only for a valid number.
            if(vies.Valid)
                message += Environment.NewLine + Environment.NewLine + vies.RegisteredData;

            // The contractor's Vies flag is compared directly with the VIES answer. The question
            // or instruction below follows the same edit-mode rule as the VAT check.
            var foundStatusDiffer = contractor.Vies.Value != vies.Valid;
            if (foundStatusDiffer)
            {
                message += Environment.NewLine + Environment.NewLine + (isEdit ?
                    "Czy uaktualnić znacznik 'Zarejestrowany w VIES'?" :
                    "Edytuj kontrahenta i uaktualnij znacznik 'Zarejestrowany w VIES'.");
            }

            // A Yes in edit mode writes the VIES answer into the contractor's Vies flag. Otherwise
            // only a message is shown.
            if (isEdit && foundStatusDiffer)
            {
                if (showMessage.ShowQuestion(message) == MessageResult.Yes)
                {
                    contractor.Vies.Value = vies.Valid;
                }
            }
            else
            {
                showMessage.ShowMessage(message);
            }
        }
        /// <summary>
        /// Executes the check status in VAT.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="contractor">The contractor.</param>
        /// <returns>Move result to Client <see cref="OperationResult"/></returns>
        private OperationResult ExecuteCheckStatusInVAT(ExecuteOperationArgs operationArgs, Contractor contractor)
        {
            // The VAT registry is queried by the NIP exactly as stored on the contractor.
            ContractorSynchronizationResult<TaxPayerStatus> synchResult = contractorsSynchronizationService.GetContractorStatusVatFromVatRegistry(contractor.Nip.Value);
            // A null result adds an error to the Nip field instead of showing a message. The
            // contractor is still returned through GetResult, with the error attached.
            if (synchResult == null)
            {
                if (!string.IsNullOrEmpty(synchResult?.ErrorMessage))
                {
                    contractor.Nip.AddError(synchResult?.ErrorMessage);
                }
                else
                {
                    contractor.Nip.AddError("Nie znaleziono danych kontrahenta w rejestrze podatników.");
                }
            }
            else
            {
                ProcessStatusVatResult(operationArgs, synchResult.ResultData, contractor, null);
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Executes the check status in VAT vies.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="contractor">The contractor.</param>
        /// <returns></returns>
        private OperationResult ExecuteCheckStatusInVAT_VIES(ExecuteOperationArgs operationArgs, Contractor contractor)
        {
            ContractorSynchronizationResult<ViesInfoDTO> synchResult = contractorsSynchronizationService.GetContractorStatusViesFromVatRegistry(contractor.Nip.Value);
            // A null result and a result without data are both treated as not found. The service's
            // own ErrorMessage is used in preference to the generic not-found text.
            if ((synchResult?.ResultData) == null)
            {
                if (!string.IsNullOrEmpty(synchResult?.ErrorMessage))
                {
                    contractor.Nip.AddError(synchResult.ErrorMessage);
                }
                else
                {
                    contractor.Nip.AddError("Nie znaleziono danych kontrahenta w rejestrze podatników.");
                }
            }
            else
            {
                ProcessViesResult(operationArgs, synchResult.ResultData, contractor);
            }

            // Any flag changed in ProcessViesResult, or any error added to Nip, goes back to the
            // caller with the contractor.
            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Executes the check status in KAS.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="contractor">The contractor.</param>
        /// <returns></returns>
        private OperationResult ExecuteCheckStatusInKAS(ExecuteOperationArgs operationArgs, Contractor contractor)
        {
            // The KAS check sends both the NIP and the contractor Id.
            ContractorSynchronizationResult<TaxPayerDataDTO> synchResult = contractorChecksUIService.CheckContractorStatusInTaxPayerRegistry(contractor.Nip.Value, contractor.Id.Value);
            if (synchResult == null)
            {
                // With no result at all, the contractor is left untouched and a result built from
                // null is returned.
                return new OperationResult(operationArgs, null);
            }

            if (synchResult.ResultData == null)
            {
                // The message can have up to two lines. A non-empty ErrorCode adds a line saying
                // the download module could not start. That is followed by either the service's
                // ErrorMessage or a not-found line. For example, an ErrorCode with an empty
                // ErrorMessage gives the start-failure line plus the not-found line.
                var messageAdd = new StringBuilder();
                if (!string.IsNullOrEmpty(synchResult.ErrorCode))
                {
                    messageAdd.AppendLine("Nie udało się uruchomić modułu pobierania danych kontrahenta w rejestrze podatników KAS.");
                }
                if (!string.IsNullOrEmpty(synchResult.ErrorMessage))
                {
                    messageAdd.AppendLine(synchResult.ErrorMessage);
                }
                else
                {
                    messageAdd.AppendLine("Nie znaleziono danych kontrahenta w rejestrze podatników KAS.");
                }

                // The text becomes a warning on Nip, not an error, and it is also stored in
                // WLCheckStatus so the status field shows why no status was found.
                contractor.Nip.AddWarning(messageAdd.ToString());
                contractor.WLCheckStatus.Value = messageAdd.ToString();
            }
            else
            {
                // The status name is stored first, then the same confirmation flow as the VAT
                // check runs, this time with the registry's ValidAt date.
                contractor.WLCheckStatus.Value = GetTaxPayerStatusName(synchResult.ResultData.StatusVat);
                ProcessStatusVatResult(operationArgs, synchResult.ResultData.StatusVat, contractor, synchResult.ValidAt);
            }

            // The validity date is written in both branches as a yyyy-MM-dd string. It is an empty
            // string when the service gives no date.
            contractor.WLValidAt.Value = synchResult.ValidAt?.ToString("yyyy-MM-dd") ?? "";

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Executes the check status.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>Result <see cref="OperationResult"/></returns>
        public OperationResult ExecuteCheckStatus(ExecuteOperationArgs operationArgs)
        {
            // The contractor is rebuilt from the operation arguments, and every status check reads
            // its NIP from there.
            Contractor contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            // An empty NIP stops the operation before any service call.
            if (string.IsNullOrEmpty(contractor.Nip.Value))
            {
                return new OperationResult(operationArgs, "Brak NIP.", MessageSeverity.Error);
            }

            // Any exception from a service call or from the status-name mapping becomes an error
            // result with the exception's message. Changes already made to the contractor are then
            // not returned.
            try
            {
                // The name is compared with string.Equals, which is ordinal and case-sensitive.
                if (operationArgs.OperationName.Equals(OperationConstants.CheckStatusInVAT))
                {
                    return ExecuteCheckStatusInVAT(operationArgs, contractor);
                }
                else if (operationArgs.OperationName.Equals(OperationConstants.CheckStatusInVat_VIES))
                {
                    return ExecuteCheckStatusInVAT_VIES(operationArgs, contractor);
                }
                else if (operationArgs.OperationName.Equals(OperationConstants.CheckStatusInKAS))
                {
                    return ExecuteCheckStatusInKAS(operationArgs, contractor);
                }
            }
            catch (Exception e)
            {
                var message = new StringBuilder();
                message.AppendLine("Błąd pobierania danych z serwisu.");
                message.AppendLine(e.Message);
                return new OperationResult(operationArgs, message.ToString(), MessageSeverity.Error);
            }

            // Through ExecuteOperation only these three names arrive here. Because the method is
            // public, a direct caller with another name gets the not-implemented error.
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Applies the tax payer data to address.
        /// </summary>
        /// <param name="addressFrom">The address from.</param>
        /// <param name="addressTo">The address to.</param>
        private void ApplyTaxPayerDataToAddress(TaxPayerAddressDTO addressFrom, Business.Interfaces.Metadata.DTO.Address addressTo)
        {
            // The matched Street is used only when the address was matched. Otherwise the
            // free-text Address line goes into Street. With a null source every field becomes
            // null, except Post, which is always cleared, and Country.
            addressTo.Street.Value = addressFrom?.IsAddressMatched == true ? addressFrom?.Street : addressFrom?.Address;
            addressTo.HouseNo.Value = addressFrom?.HouseNumber;
            addressTo.ApartmentNo.Value = addressFrom?.ApartmentNumber;
            addressTo.PostalCode.Value = addressFrom?.PostalCode;
            addressTo.Post.Value = string.Empty;
            addressTo.Place.Value = addressFrom?.City;
            addressTo.Province.Value = addressFrom?.Province;
            // A missing country code defaults to "PL".
            addressTo.Country.Value = string.IsNullOrEmpty(addressFrom?.CountryCode) ? "PL" : addressFrom?.CountryCode;
        }

        /// <summary>
        /// Applies the tax payer data to contractor.
        /// </summary>
        /// <param name="taxPayerdata">The tax payerdata.</param>
        /// <param name="contractor">The contractor.</param>
        private void ApplyTaxPayerDataToContractor(TaxPayerDataDTO taxPayerdata, Contractor contractor)
        {
            // Fields are overwritten with the registry data even when that data is null.
            // ExecuteSearchData restores the searched identifier afterwards.
            int shortcutLength = parametersRepository.MaxContractorShortcutLength();
            contractor.Name.Value = taxPayerdata.Name;
            // The name is cut to the configured shortcut length. With a limit of 20, a
            // 35-character name keeps its first 20 characters. A null name leaves the shortcut
            // null.
            contractor.Shortcut.Value = taxPayerdata.Name?.Length > shortcutLength ? taxPayerdata.Name.Substring(0, shortcutLength) : taxPayerdata.Name;
            contractor.Nip.Value = taxPayerdata.NIP;
            contractor.Pesel.Value = taxPayerdata.PESEL;
            contractor.Regon.Value = taxPayerdata.REGON;
            // Only an Active status marks the contractor as an active VAT payer. Exempted and
            // Unregistered both clear the flag.
            contractor.VatPayerActive.Value = taxPayerdata.StatusVat == TaxPayerStatus.Active;

            if (taxPayerdata.Addresses != null)
            {
                // The main address is the first entry with a non-null Address, or the first entry
                // when none has one. An empty list gives null.
                var mainAddress = taxPayerdata.Addresses.FirstOrDefault(x => x.Address != null) ?? taxPayerdata.Addresses.FirstOrDefault();
                // The main address is applied when it is null or has a Street or Address value. An
                // entry with both empty is skipped and the old address stays. An empty list gives
                // null, which clears the main address to the defaults, with Country "PL".
                if (mainAddress == null || !string.IsNullOrEmpty(mainAddress.Street) || !string.IsNullOrEmpty(mainAddress.Address))
                {
                    ApplyTaxPayerDataToAddress(mainAddress, contractor.MainAddress);
                }

                // The correspondence address is always the second entry, whichever entry was
                // chosen as main.
                var corespondenceAddress = taxPayerdata.Addresses.Skip(1).FirstOrDefault();
                // This is a reference comparison. If the first entry has no Address and the second
                // has one, both variables point to the second entry, and the correspondence
                // address is left alone. With a single entry the correspondence address is null
                // and gets cleared. With an empty list both are null and it is left alone.
                if (corespondenceAddress != mainAddress)
                {
                    if (corespondenceAddress == null || !string.IsNullOrEmpty(corespondenceAddress.Street) || !string.IsNullOrEmpty(corespondenceAddress.Address))
                    {
                        ApplyTaxPayerDataToAddress(corespondenceAddress, contractor.CorespondenceAddress);
                    }
                }
            }

            // All existing accounts are removed first, so the list ends up empty whenever no
            // single account qualifies.
            contractor.BankAccounts.DeleteAll();
            // Nothing is imported when the tax payer has virtual accounts.
            if (taxPayerdata.Accounts != null && !taxPayerdata.HasVirtualAccounts)
            {
                // Only active accounts with a non-blank number count.
                var accounts = taxPayerdata.Accounts.Where(x => !string.IsNullOrWhiteSpace(x.AccountNo) && x.Active);
                // Zero or several qualifying accounts add nothing.
                if (accounts != null && accounts.Count() == 1)
                {
                    // zakładamy tylko jedno konto, pobierane z bazy rejestru WL KAS, gdy jest właśnie jedno aktywne rozliczeniowe
                    var account = accounts.FirstOrDefault();
                    // The registry status is computed from the white-list flag and its date,
                    // before the account is created.
                    var taxPayerRegistryStatus = BankAccountsHelper.ComputeTaxPayerRegistryStatus(account.WhiteList, account.WhiteListDate);
                    var bankAccount = contractor.BankAccounts.AddNew<Business.Interfaces.Metadata.DTO.BankAccount>();
                    bankAccount.AccountNo.Value = account.AccountNo;
                    bankAccount.IsActive.Value = account.Active;
                    // The single imported account becomes the default.
                    bankAccount.IsDefault.Value = true;
                    bankAccount.IsInTaxPayerRegistry.Value = account.WhiteList ?? false;
                    bankAccount.IsInTaxPayerRegistryStatus.Value = taxPayerRegistryStatus.ToString();
                    // A missing white-list flag is stored as false, and a missing date as
                    // DateTime.MinValue.
                    bankAccount.VerificationDate.Value = account.WhiteListDate ?? DateTime.MinValue;
                }
            }


            // Phone and e-mail are both overwritten when either one is present. A phone without an
            // e-mail replaces the stored e-mail with the empty value from the registry.
            if (!string.IsNullOrEmpty(taxPayerdata.Phone) || !string.IsNullOrEmpty(taxPayerdata.Email))
            {
                contractor.ContactPerson.Telephone1.Value = taxPayerdata.Phone;
                contractor.ContactPerson.Email.Value = taxPayerdata.Email;
            }
        }

        /// <summary>
        /// Executes the search data.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <param name="searchFromGUS">if set to <c>true</c> [search from gus].</param>
        /// <param name="contractor">The contractor.</param>
        /// <returns>Result <see cref="OperationResult"/></returns>
        private OperationResult ExecuteSearchData(ExecuteOperationArgs operationArgs, string key, TaxPayerIdType type, bool searchFromGUS, Contractor contractor)
        {
            // The source name is used only in the error messages below.
            var dataSourceName = searchFromGUS ? "w bazie GUS" : "w rejestrze podatników KAS";
            var taxPayerId = new TaxPayerId(type, key);
            // GUS is searched by identifier alone. The tax-payer registry is queried as of the
            // current moment.
            ContractorSynchronizationResult<TaxPayerDataDTO> synchResult = searchFromGUS
                                        ? contractorsSynchronizationService.GetContractorDataFromGUS(taxPayerId)
                                        : contractorsSynchronizationService.GetContractorDataFromTaxPayerRegistry(taxPayerId, DateTime.Now);

            // Without data the contractor is not modified and an error result with the built
            // message is returned.
            if (synchResult?.ResultData == null)
            {
                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(synchResult?.ErrorCode))
                {
                    sb.AppendLine($"Nie udało się uruchomić modułu pobierania danych kontrahenta {dataSourceName}.");
                }
                if (!string.IsNullOrEmpty(synchResult?.ErrorMessage))
                {
                    sb.AppendLine(synchResult?.ErrorMessage);
                }
                else
                {
                    sb.AppendLine($"Nie znaleziono danych kontrahenta {dataSourceName}.");
                }

                return new OperationResult(operationArgs, sb.ToString(), MessageSeverity.Error);
            }

            // set result data to contractor and return to client.
            ApplyTaxPayerDataToContractor(synchResult.ResultData, contractor);

            // The searched key is written back, so the identifier used for the search survives
            // even if the registry returns another or an empty value. Other identifier types keep
            // whatever the registry supplied.
            switch (type)
            {
                case TaxPayerIdType.NIP:
                    contractor.Nip.Value = key;
                    break;
                case TaxPayerIdType.REGON:
                    contractor.Regon.Value = key;
                    break;
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Executes the search data in gus.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns></returns>
        public OperationResult ExecuteSearchDataInGUS(ExecuteOperationArgs operationArgs)
        {
            // GUS search order: a cleaned NIP first, then REGON, and nothing when both are empty.
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            var nip = contractor.Nip.Value;
            // 1. sprawdzanie w próbach sprawdzenia PL..... przez szukanie w GUS-ie
            if (!string.IsNullOrEmpty(nip) && (nip.StartsWith("P:") || nip.StartsWith("R:")))
            {
                // Values starting with "P:" or "R:" are discarded as a NIP, so the search falls
                // through to REGON.
                nip = string.Empty;
            }
            // A NIP beginning with two letters loses them, so a value such as "PL" followed by
            // digits is searched by the digits alone. ExecuteSearchData then writes the stripped
            // value back into Nip.
            if (!string.IsNullOrEmpty(nip) && nip.Length >= 2 && char.IsLetter(nip[0]) && char.IsLetter(nip[1]))
            {
                nip = nip.Substring(2);
            }

            // 2. Sprawdzanie po NIP
            if (!string.IsNullOrEmpty(nip))
            {
                return ExecuteSearchData(operationArgs, nip, TaxPayerIdType.NIP, true, contractor);
            }

            // 3. Sprawdzenie po REGON
            if (!string.IsNullOrEmpty(contractor.Regon.Value))
            {
                return ExecuteSearchData(operationArgs, contractor.Regon.Value, TaxPayerIdType.REGON, true, contractor);
            }

            // With neither identifier, a false result is returned and no message is shown.
            return new OperationResult(operationArgs, false);
        }

        /// <summary>
        /// Executes the operation search data in KAS.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>Operation <see cref="OperationResult"/> results.</returns>
        public OperationResult ExecuteSearchDataInKAS(ExecuteOperationArgs operationArgs)
        {
            // Unlike the GUS search, the KAS search passes the NIP as stored, with no prefix
            // handling.
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            if (!string.IsNullOrEmpty(contractor.Nip.Value))
            {
                return ExecuteSearchData(operationArgs, contractor.Nip.Value, TaxPayerIdType.NIP, false, contractor);
            }

            // Sprawdzenie po REGON
            if (!string.IsNullOrEmpty(contractor.Regon.Value))
            {
                return ExecuteSearchData(operationArgs, contractor.Regon.Value, TaxPayerIdType.REGON, false, contractor);
            }

            // As with GUS, a missing NIP and REGON give a false result with no message.
            return new OperationResult(operationArgs, false);
        }

        /// <summary>
        /// Executes the check white list.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <returns>Operation <see cref="OperationResult"/> results</returns>
        protected OperationResult ExecuteCheckWhiteList(ExecuteOperationArgs operationArgs)
        {
            // The account checks need stored accounts, a selection and a saved contractor, and
            // each is checked in turn.
            var contractor = metadataDTOFactory.Create<Contractor>(operationArgs, true);

            if (contractor.BankAccounts.Count == 0)
            {
                return new OperationResult(operationArgs, "Brak rachunków bankowych do sprawdzenia.", MessageSeverity.Error);
            }

            // OperationParams must be non-null here, and "SelectedItems" is expected to hold a
            // List<int> of indexes into the BankAccounts collection.
            if (!operationArgs.OperationParams.ContainsKey("SelectedItems") || ((List<int>)operationArgs.OperationParams["SelectedItems"])?.Count <= 0)
            {
                return new OperationResult(operationArgs, "Nie wybrano rachunków do sprawdzenia.", MessageSeverity.Error);
            }

            // An Id of 0 is rejected, because every account is sent paired with the contractor's
            // Id.
            if (contractor.Id.Value == 0)
            {
                return new OperationResult(operationArgs, "Brak kontrahenta w bazie.", MessageSeverity.Error);
            }

            var accountsList = new List<KeyValuePair<int, string>>();
            // Selected accounts with a blank number are not sent. They are left out of
            // selectedIndexes, so results stay paired with the accounts that were sent.
            var selectedIndexes = ((List<int>)operationArgs.OperationParams["SelectedItems"]).Where(idx => !string.IsNullOrWhiteSpace(contractor.BankAccounts.Get<Business.Interfaces.Metadata.DTO.BankAccount>(idx).AccountNo.Value)).ToList();
            foreach (var index in selectedIndexes)
            {
                var accountNo = contractor.BankAccounts.Get<Business.Interfaces.Metadata.DTO.BankAccount>(index).AccountNo.Value;
                // The contractor Id is the same for every pair. Only the account number differs.
                accountsList.Add(new KeyValuePair<int, string>(contractor.Id.Value, accountNo));
            }

            // The results are read by position, so result i belongs to selectedIndexes[i].
            IList<ContractorSynchronizationResult<bool>> synchResult = contractorChecksUIService.CheckContractorsBankAccountsInTaxPayersRegistry(accountsList);

            if (synchResult == null)
            {
                return new OperationResult(operationArgs, "Sprawdzanie rachunków nie powiodło się.", MessageSeverity.Error);
            }
            // A single failed account fails the whole operation, and no account is updated, not
            // even those that were checked successfully.
            if (synchResult.Where(x => x.IsError).Select(x => x.ErrorMessage).Any())
            {
                string message = "W czasie sprawdzania kontrahenta wystąpiły następujące błędy:\n";
                // For example, if accounts 0, 2 and 3 are selected and account 2 is blank, then 0
                // and 3 are sent. An error in the second result is reported under the number of
                // account 3.
                for (var i = 0; i < synchResult.Count; i++)
                {
                    var accountNo = contractor.BankAccounts.Get<Business.Interfaces.Metadata.DTO.BankAccount>(selectedIndexes[i]).AccountNo.Value;
                    if (synchResult[i].IsError)
                    {
                        message += "Dla rachunku " + accountNo + ": " + synchResult[i].ErrorMessage + "\n";
                    }
                }

                return new OperationResult(operationArgs, message, MessageSeverity.Error);
            }

            for (var i = 0; i < synchResult.Count; i++)
            {
                // Each checked account gets the registry flag, the current time as its
                // verification date, and a status string computed from both.
                var bankAccount = contractor.BankAccounts.Get<Business.Interfaces.Metadata.DTO.BankAccount>(selectedIndexes[i]);
                bankAccount.IsInTaxPayerRegistry.Value = synchResult[i].ResultData;
                bankAccount.VerificationDate.Value = DateTime.Now;
                bankAccount.IsInTaxPayerRegistryStatus.Value = BankAccountsHelper.ComputeTaxPayerRegistryStatus(synchResult[i].ResultData, DateTime.Now).ToString();
            }

            return metadataDTOFactory.GetResult(contractor, operationArgs);
        }

        /// <summary>
        /// Executes the check all contractor groups.
        /// </summary>
        /// <param name="operationArgs">The operation arguments.</param>
        /// <param name="check">if set to <c>true</c> [check].</param>
        /// <returns><see cref="OperationResult"/> result of operation</returns>
        protected OperationResult ExecuteCheckAllContractorGroups(ExecuteOperationArgs operationArgs, bool check)
        {
            // This handler works on the raw Data object through XPaths, not on a Contractor DTO.
            object sourceData = operationArgs.Data;
            // The child count is read under the permissions path of this operation.
            int numberOfChildren = dataToValuesService.GetNumberOfChildren(sourceData, operationArgs.DataXPath);
            for (int i = 0; i < numberOfChildren; i++)
            {
                // XPath positions are 1-based, so i = 0 addresses ContractorsGroupPermission[1].
                string xPath = XPathExtensions.Join(operationArgs.DataXPath, "ContractorsGroupPermission") + string.Format("[{0}]", i + 1);
                dataToValuesService.SetValueByXPath(sourceData, XPathExtensions.Join(xPath, "HasRight"), check);
            }

            // The same data object, changed in place, is returned as the result.
            return new OperationResult(operationArgs, sourceData);
        }
    }
}
