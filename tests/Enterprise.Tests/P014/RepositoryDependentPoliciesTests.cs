/*
 * Tests the issue-date policy that RepositoryDependentPolicies builds. Sales reports one fixed
 * latest issue date and counts the times it is asked. Parameters gives work parameter 1200 a
 * chosen value and zero to every other id. The policy takes a source and a property name and
 * returns a list of errors. The theory checks the severity and the date in the message for dates
 * before and on the latest sale. The fact checks that another property gets no errors and that the
 * repository is not called for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Forte.Handel.Sale.ViewModels.Validation;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.Contractors.Validation;
using Sage.PL.Handel.Interfaces.Repositories.Sales;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Xunit;

namespace Enterprise.Tests.P014
{
    /// <summary>The issue date against the latest sale document, as work parameter 1200 rules it.</summary>
    public class RepositoryDependentPoliciesTests
    {
        private class Sales : ISaleDocumentRepository
        {
            public int Asked;
            /// <summary>
            /// A fixed latest date. Asked counts the calls, so a test can show that none was made.
            /// </summary>
            public DateTime? GetLatestDocumentIssueDate() { Asked++; return new DateTime(2024, 3, 10); }
            public IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext) => throw new NotSupportedException();
            public IAppLock GetSaleDocumentLock(WorkingContext workingContext, int documentId) => throw new NotSupportedException();
            public void ReleaseSaleDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => throw new NotSupportedException();
        }

        private class Parameters : IWorkParametersRepository
        {
            public double Value1200;
            /// <summary>
            /// Only id 1200 carries Value1200, and every other id reads 0.
            /// </summary>
            public WorkParameter GetParameterById(int id) => new WorkParameter { Id = id, NumericValue = id == 1200 ? Value1200 : 0 };
            public bool AutoSaveDocumentToBuffer() => false;
            public bool CanGetDefaultAddress() => false;
        }

        /// <summary>
        /// Carries just the issue date the policy reads.
        /// </summary>
        private class Document : IRepositoryValidationViewModel
        {
            public DateTime? IssueDate { get; set; }
        }

        /// <summary>
        /// Each test gets a new instance, so Asked starts at zero in each test.
        /// </summary>
        private readonly Sales sales = new Sales();

        /// <summary>
        /// Value 2 makes a date before the latest sale an error, and 1 makes it a warning. A date
        /// equal to the latest sale raises nothing.
        /// </summary>
        [Theory]
        [InlineData(2, "2024-03-09", ErrorSeverity.Error)]
        [InlineData(1, "2024-03-09", ErrorSeverity.Warning)]
        [InlineData(2, "2024-03-10", null)]
        public void IssueDate_BeforeTheLatestSale_IsAnErrorOrAWarning(double parameter, string issueDate, ErrorSeverity? expected)
        {
            var policy = new RepositoryDependentPolicies(sales, new Parameters { Value1200 = parameter })
                .GetPolicyForDocumentsIssuedLater(new Document { IssueDate = DateTime.Parse(issueDate) });

            // Called as a validator would call it, with the name of the property to check.
            var errors = policy(null, "IssueDate");

            // One error when a severity is expected, none otherwise.
            Assert.Equal(expected.HasValue ? 1 : 0, errors.Count);
            if (expected.HasValue)
            {
                Assert.Equal(expected.Value, errors[0].Severity);
                Assert.Equal("IssueDate", errors[0].PropertyName);
                // The message contains the entered issue date, day first, with the current
                // culture's date separator. The expected text swaps in that separator so the test
                // holds under any culture.
                Assert.Contains("09/03/2024".Replace('/', System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator[0]), errors[0].Message);
            }
        }

        [Fact]
        public void OtherProperties_AreNotChecked()
        {
            var policy = new RepositoryDependentPolicies(sales, new Parameters()).GetPolicyForDocumentsIssuedLater(new Document { IssueDate = new DateTime(2020, 1, 1) });

            Assert.Empty(policy(null, "Deadline"));
            // For a property other than IssueDate, the latest date is never fetched.
            Assert.Equal(0, sales.Asked);
        }
    }
}
