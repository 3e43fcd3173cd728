/*
 * Builds a validation rule that flags a sale document whose issue date is earlier than the latest
 * issue date in the sale document repository. The rule's severity comes from a work parameter.
 */
using Sage.PL.Common.Wpf.Validation;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.Providers;
using Sage.PL.Handel.Interfaces.Contractors.Validation;
using Sage.PL.Handel.Interfaces.Repositories.Sales;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using System.Collections.Generic;


namespace Sage.PL.Forte.Handel.Sale.ViewModels.Validation
{
    public class RepositoryDependentPolicies
    {
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly IWorkParametersRepository workParameters;

        public RepositoryDependentPolicies(ISaleDocumentRepository saleDocumentRepository, IWorkParametersRepository workParameters)
        {
            this.saleDocumentRepository = saleDocumentRepository;
            this.workParameters = workParameters;
        }
        /// <summary>
        /// The returned closure reads IssueDate from the viewModel captured here, not from the vM
        /// argument. It returns an empty list for any property other than IssueDate, so it can run
        /// on every property change.
        /// </summary>
        internal ValidationMethod GetPolicyForDocumentsIssuedLater(IRepositoryValidationViewModel viewModel)
        {
            return (vM, propertyName) =>
            {
                var res = new List<ValidationErrorInfo>();
                if (propertyName == nameof(viewModel.IssueDate))
                {
                    // Defaults to a warning. Only a numeric value of exactly 2 for the parameter,
                    // after truncation to int, raises it to an error.
                    ErrorSeverity severity = ErrorSeverity.Warning;
                    if ((int)workParameters.GetParameterById(1200).NumericValue == 2)//1200 - zezwalaj na wstawienie dok. z nos. wczesniejszą niź data ostatniej sprzedaży lub rozch. wew.
                    {
                        severity = ErrorSeverity.Error;
                    }
                    // A null IssueDate makes this lifted comparison false, so no error is added
                    // and the .Value access below is only reached with a date.
                    if (viewModel.IssueDate < saleDocumentRepository.GetLatestDocumentIssueDate())
                    {
                        ValidationErrorInfo errorInfo = new ValidationErrorInfo()
                        {
                            Message = string.Format(AppResourcesProvider.Language["Validation_LatestDate"], viewModel.IssueDate.Value.ToString("dd/MM/yyyy")),
                            PropertyName = propertyName,
                            Severity = severity
                        };

                        res.Add(errorInfo);
                    }
                }
                return res;
            };
        }
    }
}
