/*
 * Runs PurchaseDocumentIssue on a one-line purchase document with fakes for every repository:
 * permission is always granted and no document types are found. The test expects the issue to end
 * with the document's Id left at 0 and no errors reported.
 */
using System;
using System.Collections.Generic;
using Lorvomex.Common.Subjects.Contractors;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Repositories;
using Sage.PL.SODImport.Services;
using Xunit;

namespace Enterprise.Tests.P010
{
    /// <summary>Issuing a prepared document through the automation-object stand-ins.</summary>
    public class DocumentIssueServiceTests
    {
        [Fact]
        public void Issue_WithTheStandIns_EndsNotDone()
        {
            // HasPermission answers true for any call and GetByCharacter returns an empty list;
            // the other repositories are bare fakes.
            var service = new DocumentIssueService(new XFactoryResolver(), new Fake<IBankAccountsRepository>().Object,
                new Fake<IPaymentFormRepository>().Object,
                new Fake<IDocumentTypePermissionRepository>().On("HasPermission", a => true).Object,
                new Fake<IDocTypeRepository>().On("GetByCharacter", a => new List<DocumentType>()).Object);
            var document = new PurchaseDocument
            {
                TypeCode = "ZK", ForeignDocumentNumber = "FV/1", Seller = new CContractor { Shortcut = "DOSTAWCA" },
                BankAccountNo = "11 1020 3040", PaymentFormId = 2, IssueDate = DateTime.Today,
                Positions = new List<PositionDTO>
                {
                    new PositionDTO { Code = "USLUGA", Quantity = 1, Price = 100, VatRate = new VatRate { Value = 0.23, Type = VatRateType.Normal }, VatValuePLN = 23 }
                }
            };

            // errors is filled through the out parameter, so its emptiness is checked after the
            // call.
            service.PurchaseDocumentIssue(document, new SODVatNoteDetailDTO(), out List<string> errors);

            // Id keeps its default 0, so no issued document is recorded on it.
            Assert.Equal(0, document.Id);
            Assert.Empty(errors);
        }
    }
}
