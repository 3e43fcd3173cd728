/*
 * Turns an imported PurchaseDocument into a purchase document in the host system, using late-bound
 * objects from the factory behind xF. PurchaseDocumentIssue fills one record with header sections,
 * dates and position sections, then imports it. After the import it runs a fixed chain: a direct
 * SQL update of extra columns, a totals check against the SOD detail, issuing, reading back the
 * number and guid, and an existence check in the document store. If any step after the import
 * fails, the created document is removed with the same delete call that DeletePurchaseDocument
 * uses, and document.Id goes back to 0. AddAttachmentToDocument and AddLinkToDocument find an
 * issued document by its guid, so they need the Guid that a successful issue writes into the
 * document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Interfaces;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Repositories;
using IBankAccountsRepository = Sage.PL.SODImport.Repositories.IBankAccountsRepository;
using Sage.PL.Common.SQL.DAL;
using System.Data;
using System.Data.SqlClient;
using Sage.PL.Documents;
using Sage.PL.Documents.PredefinedResources.Dictionaries;
using Sage.PL.Documents.Services;
using Sage.PL.CommonDocuments.Client;
using Lorvomex.Common.Defs;

namespace Sage.PL.SODImport.Services
{
    /// <summary>
    /// Holds only its injected repositories and resolver, so every late-bound object is created and
    /// released inside each call.
    /// </summary>
    public class DocumentIssueService : IDocumentIssueService
    {
        private readonly IXFactoryResolver xFactoryResolver;
        private readonly IBankAccountsRepository bankAccountsRepository;
        private readonly IPaymentFormRepository paymentFormRepository;
        private readonly IDocumentTypePermissionRepository documentTypePermissionRepository;
        private readonly IDocTypeRepository docTypeRepository;

        /// <summary>
        /// Each read calls GetXFactory again, so code that reads xF in a loop asks the resolver
        /// once per access.
        /// </summary>
        public dynamic xF
        {
            get
            {
                return xFactoryResolver.GetXFactory();
            }
        }

        public DocumentIssueService(IXFactoryResolver xFactoryResolver,
            IBankAccountsRepository bankAccountsRepository,
            IPaymentFormRepository paymentFormRepository,
            IDocumentTypePermissionRepository documentTypePermissionRepository,
            IDocTypeRepository docTypeRepository)
        {
            this.xFactoryResolver = xFactoryResolver;
            this.bankAccountsRepository = bankAccountsRepository;
            this.paymentFormRepository = paymentFormRepository;
            this.documentTypePermissionRepository = documentTypePermissionRepository;
            this.docTypeRepository = docTypeRepository;
        }

        /// <summary>
        /// document.Seller must be non-null, because its Shortcut is read without a check when the
        /// contractor section is written. If ImportZK returns zero or less, nothing further happens
        /// and document.Id keeps its incoming value. After a failed SQL update, issue or existence
        /// check, errors is empty while document.Id is 0.
        /// </summary>
        public void PurchaseDocumentIssue(PurchaseDocument document, SODVatNoteDetailDTO sodDocument, out List<string> errors)
        {
            errors = new List<string>();
            var biOR = xF.NewObject("BIORec");
            var bFunkcja = xF.GetObject("BFunkcja");
            var baseDokument = xF.NewObject("BDokumentZk");
            try
            {
                // Collects active Normal document types of every character, so the code lookup
                // below can match any of them. If no type has document.TypeCode, docType is null
                // and positions take the "cena" branch.
                var types = new List<DocumentType>();
                foreach (DocumentTypeEnum item in Enum.GetValues(typeof(DocumentTypeEnum)).Cast<DocumentTypeEnum>().ToArray())
                {
                    types.AddRange(docTypeRepository.GetByCharacter(item).Where(x => x.Active == true && x.BaseType == DocumentBaseTypeEnum.Normal));
                }
                var docType = types.FirstOrDefault(x => x.Code == document.TypeCode)?.Type;
                // 0 means no bank account was found, and updatePurchaseDocument writes that as
                // NULL.
                var bankAccountId = 0;
                if(!string.IsNullOrEmpty(document.Seller?.Shortcut) && !string.IsNullOrEmpty(document.BankAccountNo))
                {
                    var bankAccount = bankAccountsRepository.GetByAccountNoForContractor(document.Seller.Shortcut, document.BankAccountNo);
                    if(bankAccount!=null)
                    {
                        bankAccountId = bankAccount.Id;
                    }
                }
                // Filled only when a payment form with a positive id is found. Its Long value is
                // sent as the term, so Long 14 is written as "14".
                var paymentForm = "";
                int paymentDateDelay = 0;
                if (document.PaymentFormId > 0)
                {
                    var pf = paymentFormRepository.GetById((int)document.PaymentFormId);
                    if (pf != null)
                    {
                        paymentForm = pf.Name;
                        paymentDateDelay = pf.Long;
                    }
                }
                biOR.Clear();
                biOR.SetAtFirst();
                biOR.Clear();

                // Without permission, the type and series are not written and an error is added.
                // The rest of the record is still built, but the import call further down is
                // skipped because errors is not empty.
                if (documentTypePermissionRepository.HasPermission(document.TypeCode))
                {
                    biOR.SetField("typDk", document.TypeCode);
                    if (!string.IsNullOrEmpty(document.Series))
                    {
                        biOR.SetField("seria", document.Series);
                    }
                }
                else
                {
                    errors.Add($"Brak uprawnień do typu dokumentu '{document.TypeCode}'");
                }
                // Each section here gets its EndSection before the next one begins. Only the
                // position block nests one section inside another.
                biOR.BeginSection("DaneKh");
                biOR.SetField("KhKod", document.Seller.Shortcut ?? "");
                biOR.EndSection();
                // The deliverer section is written only when it names a different contractor than
                // the seller. A null deliverer shortcut against a non-null seller shortcut still
                // counts as different and is written as "".
                if (document.Deliverer != null && document.Deliverer?.Shortcut != document.Seller.Shortcut)
                {
                    biOR.BeginSection("DaneOd");
                    biOR.SetField("KhKod", document.Deliverer.Shortcut ?? "");
                    biOR.EndSection();
                }
                if (!string.IsNullOrEmpty(document.CashRegistryCode))
                {
                    biOR.BeginSection("rejestr");
                    biOR.SetField("kod", document.CashRegistryCode);
                    biOR.EndSection();
                }

                // Dates are written as year-month-day text with a fixed pattern, and only non-null
                // dates are set.
                if (document.PaymentDate != null)
                {
                    biOR.SetField("terminPlatnosci", ((DateTime)document.PaymentDate).ToString("yyyy-MM-dd"));
                }
                if (!string.IsNullOrEmpty(paymentForm))
                {
                    biOR.BeginSection("formaPl");
                    biOR.SetField("nazwa", paymentForm);
                    biOR.SetField("termin", $"{paymentDateDelay}");
                    biOR.EndSection();
                }
                if(document.ForeignDocumentDate != null)
                {
                    biOR.SetField("dataWystawieniaObca", ((DateTime)document.ForeignDocumentDate).ToString("yyyy-MM-dd"));
                }
                if (document.PurchaseDate != null)
                {
                    biOR.SetField("dataZakupu", ((DateTime)document.PurchaseDate).ToString("yyyy-MM-dd"));
                }
                if (document.ReceiveDate != null)
                {
                    biOR.SetField("dataWplywu", ((DateTime)document.ReceiveDate).ToString("yyyy-MM-dd"));
                }
                if (document.IssueDate != null)
                {
                    biOR.SetField("dataWystawienia", ((DateTime)document.IssueDate).ToString("yyyy-MM-dd"));
                }
                if (!string.IsNullOrEmpty(document.ForeignDocumentNumber))
                {
                    biOR.SetField("numerObcy", document.ForeignDocumentNumber);
                }
                if (!string.IsNullOrEmpty(document.Department))
                {
                    biOR.SetField("dzial", document.Department);
                }
                // rodzajCeny and naliczanieVAT get the same constants on every import rather than
                // values from the document.
                biOR.SetField("rodzajCeny", "2");

                biOR.SetField("naliczanieVAT", "0");

                if (!string.IsNullOrEmpty(document.AccountingScheme))
                {
                    biOR.SetField("schematKs", document.AccountingScheme);
                }
                if (!string.IsNullOrEmpty(document.Note))
                {
                    biOR.SetField("notatka", document.Note);
                }
                if (!string.IsNullOrEmpty(document.ReceivedBy))
                {
                    biOR.SetField("odebranyPrzez", document.ReceivedBy);
                }
                if (!string.IsNullOrEmpty(document.Description))
                {
                    biOR.SetField("opis", document.Description);
                }
                // The marker is sent as the character's numeric code, so 'A' becomes "65".
                if (document.MarkerChar != null)
                {
                    biOR.SetField("znacznik", $"{(int)document.MarkerChar.Value}");
                }
                // Currency is compared case-insensitively, so both "PLN" and "pln" skip this
                // block. For any other currency, CurrencyRate must have a value or .Value throws.
                // The same rate goes into both kurs and kursDoch.
                if (!string.IsNullOrEmpty(document.Currency) && document.Currency.ToLower() != "pln")
                {
                    biOR.SetField("waluta", document.Currency);
                    biOR.SetField("kurs", $"{document.CurrencyRate.Value}");
                    biOR.SetField("kursDoch", $"{document.CurrencyRate.Value}");
                }
                if (!string.IsNullOrEmpty(document.CategoryPath))
                {
                    biOR.BeginSection("katalog");
                    biOR.SetField("nazwa", document.CategoryPath);
                    biOR.EndSection();
                }
                if (!string.IsNullOrEmpty(document.DocumentKindCode))
                {
                    biOR.BeginSection("rodzaj");
                    biOR.SetField("kod", document.DocumentKindCode);
                    biOR.EndSection();
                }

                // Each position is a "Pozycja dokumentu" section with stVAT nested inside it. The
                // two EndSection calls close stVAT and then the position, so the optional VAT
                // amount section is written after its position, not inside it. Numbers are
                // formatted with the current culture through string interpolation.
                foreach (var item in document.Positions)
                {
                    biOR.BeginSection("Pozycja dokumentu");
                    biOR.SetField("kod", item.Code);
                    if (!string.IsNullOrEmpty(item.Description))
                    {
                        biOR.SetField("opis", item.Description);
                    }
                    biOR.SetField($"ilosc", $"{item.Quantity}");
                    if (!string.IsNullOrEmpty(item.UnitOfMeasurement))
                    {
                        biOR.SetField("jednostkaMiary", item.UnitOfMeasurement ?? "");
                    }
                    // For type R the price goes into cena_wal. For any other type, including a
                    // null docType, it goes into cena.
                    if (docType == DocumentTypeEnum.R)
                    {
                        biOR.SetField("cena_wal", $"{item.Price}");
                    }
                    else
                    {
                        biOR.SetField("cena", $"{item.Price}");
                    }
                    biOR.BeginSection("stVAT");
                    // Free and NP rates are sent by their enum number in typ. All other rates are
                    // sent by their value, without typ.
                    if (item.VatRate.Type == VatRateType.Free || item.VatRate.Type == VatRateType.NP)
                    {
                        biOR.SetField("typ", $"{(short)item.VatRate.Type}");
                    }
                    else
                    {
                        biOR.SetField("wartosc", $"{item.VatRate.Value}");
                    }
                    biOR.EndSection();
                    biOR.EndSection();
                    // A VAT amount section follows only for rates that are neither Free nor NP and
                    // not zero. Its code is the value times 100 plus "%", so a decimal 0.23 gives
                    // 23.00% with the current culture's separator. VatValuePLN must have a value
                    // here.
                    if (item.VatRate.Type != VatRateType.Free && item.VatRate.Type != VatRateType.NP && item.VatRate.Value != 0)
                    {
                        biOR.BeginSection("Wartosc VAT");
                        biOR.SetField("kod", $"{item.VatRate.Value * 100}%");
                        biOR.SetField("wartosc", $"{item.VatValuePLN.Value}");
                        biOR.EndSection();
                    }
                }
                // ret stays 0 when errors were found, which skips every later step.
                var ret = 0;
                if (errors.Count == 0)
                {
                    ret = bFunkcja.ImportZK(biOR);
                }
               
                // A positive ImportZK result is taken as the new document id. Each later step that
                // fails removes that document and resets document.Id to 0 before returning.
                if (ret > 0)
                {
                    document.Id = ret;
                    // Writes the bank account, split payment, whitelist and JPK attributes
                    // straight to the table, since none of them is set on the record above.
                    if (!updatePurchaseDocument(ret, bankAccountId,
                        document.SplitPayment, document.Whitelist, document.JPK_V7Attributes))
                    {
                        deletePurchaseDocument(bFunkcja, ret);
                        document.Id = 0;
                        return;
                    }
                    // The out argument replaces the caller's errors list, so after a totals
                    // mismatch errors holds only the mismatch messages. baseDokument is loaded
                    // inside this call and loaded again after issuing.
                    if (!validateDocumentAfterImport(ret, document, sodDocument, baseDokument, out errors))
                    {
                        deletePurchaseDocument(bFunkcja, ret);
                        document.Id = 0;
                        return;
                    }
                    // A result of 0 from WystawDokument is treated as failure.
                    if ((int)bFunkcja.WystawDokument($"idDk={ret} baza=34 komunikaty=1 AutoDk=0") == 0)
                    {
                        deletePurchaseDocument(bFunkcja, ret);
                        document.Id = 0;
                        return;
                    }
                    // A Load result of 0 means success, and only then are the number and guid
                    // copied. Otherwise document.Guid keeps its earlier value, and that value is
                    // what the existence check receives.
                    if (baseDokument.Load($"id={ret}") == 0)
                    {
                        document.Number = baseDokument.kod;
                        document.Guid = new Guid(baseDokument.guid);
                    }
                    
                    // The document must also exist in the document store under its guid. If it
                    // does not, the already issued document is deleted as well.
                    if (!IsExistsDocumentRDF(document.Guid))
                    {
                        deletePurchaseDocument(bFunkcja, ret);
                        document.Id = 0;
                        return;
                    }
                }
            }
            finally
            {
                // The dynamic values need not be COM objects, hence the check. Release runs on
                // every path, including the early returns and exceptions.
                if (Marshal.IsComObject(biOR)) Marshal.ReleaseComObject(biOR);
                if (Marshal.IsComObject(bFunkcja)) Marshal.ReleaseComObject(bFunkcja);
                if (Marshal.IsComObject(baseDokument)) Marshal.ReleaseComObject(baseDokument);

            }
        }

        /// <summary>
        /// Returns false with no errors when the document cannot be loaded. Otherwise it compares
        /// the loaded currency totals with the SOD amounts by exact decimal equality, so 100.00 and
        /// 100 match but 100.01 and 100 do not. Each mismatch adds its own message, and the result
        /// is true only when none was added. The SOD netto_, vat___ and amount must have values.
        /// </summary>
        private bool validateDocumentAfterImport(int id, PurchaseDocument document, SODVatNoteDetailDTO sodDocument, dynamic dokument, out List<string> errors)
        {
            var ret = false;
            errors = new List<string>();
            if (dokument.Load($"id={id}") == 0)
            {
                var sodNetto = sodDocument.netto_.Value;
                var sodVat = sodDocument.vat___.Value;
                var sodBrutto = sodDocument.amount.Value;
                decimal documentBrutto = Convert.ToDecimal(dokument.bruttoWal);
                decimal documentNetto = Convert.ToDecimal(dokument.nettoWal);

                if (documentBrutto != sodBrutto)
                {
                    errors.Add($"Wartość brutto dokumentu ({documentBrutto}) jest różna od wartości dokumentu w SOD ({sodBrutto})");
                }
                if (documentNetto != sodNetto)
                {
                    errors.Add($"Wartość netto dokumentu ({documentNetto}) jest różna od wartości dokumentu w SOD ({sodNetto})");
                }
                if(Convert.ToDecimal(dokument.vatWal)!=sodVat)
                {
                    errors.Add(string.Format("Wartość vat dokumentu ({0}) jest różna od wartości dokumentu w SOD ({1})", dokument.vatWal, sodVat));
                }
                ret = !errors.Any();
            }
            return ret;

        }
        /// <summary>
        /// Deletes through the function object it is given, so the caller owns that object and
        /// releases it.
        /// </summary>
        private void deletePurchaseDocument(dynamic xFn,int id)
        {
            xFn.UsunObiekt($"obiekt='BDokumentZk' id={id}");
        }
        /// <summary>
        /// Creates its own function object for the delete and releases it even if the delete
        /// throws.
        /// </summary>
        public void DeletePurchaseDocument(int id)
        {
            var baseDokument = xF.GetObject("BFunkcja");
            try
            {
                deletePurchaseDocument(baseDokument, id);
            }
            finally
            {
                if (Marshal.IsComObject(baseDokument)) Marshal.ReleaseComObject(baseDokument);
            }
        }
        /// <summary>
        /// A bankAccountId of 0 is stored as NULL. Null or false flags are stored as 0 and true as
        /// 1, and a null or empty JPK string is stored as "". Returns true when at least one row
        /// with that id was updated, so an id that matches no row gives false and makes
        /// PurchaseDocumentIssue delete the document.
        /// </summary>
        private bool updatePurchaseDocument(int id,int bankAccountId, bool? splitPayment, bool? whitelist, string jpkAttributes)
        {
            var ret = false;
            var sql = @"update HM.DK SET accountId=@accountId,
                splitPayment=@splitPayment, checkWL=@whitelist, jpk_v7=@jpkAttributes where id=@id";
            using (SqlConnection connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();

                SqlCommand command = new SqlCommand(sql, connection);
                command.Parameters.AddWithValue("@id", id);
                command.Parameters.Add("@accountId", SqlDbType.Int);
                if (bankAccountId == 0)
                {
                    command.Parameters["@accountId"].Value = DBNull.Value;
                }
                else
                {
                    command.Parameters["@accountId"].Value = bankAccountId;
                }
                 
                command.Parameters.AddWithValue("@splitPayment", splitPayment == true ? 1 : 0);
                command.Parameters.AddWithValue("@whitelist", whitelist == true ? 1 : 0);
                command.Parameters.AddWithValue("@jpkAttributes", !string.IsNullOrEmpty(jpkAttributes) ? jpkAttributes : "");
                
                if (command.ExecuteNonQuery() > 0)
                {
                    ret = true;
                }
                connection.Close();
            }
            return ret;
        }
        /// <summary>
        /// Messages are read with 1-based indexes from 1 up to count, and count is read again
        /// through xF on every pass.
        /// </summary>
        private IEnumerable<string> GetErrorsHFactory()
        {
            var errors = new List<string>();
            var i = 1;
            while (i <= xF.komunikaty.count)
            {
                errors.Add(xF.komunikaty.item(i).tresc);
                i++;
            }

            return errors;
        }

        /// <summary>
        /// Returns false whenever the facade leaves exists false.
        /// </summary>
        private bool IsExistsDocumentRDF(Guid docGuid)
        {
            bool exists = false;
            ClientFacade.CheckDocumentExists(docGuid, out exists);
            return exists;
        }

        /// <summary>
        /// content must be valid base64, or Convert.FromBase64String throws FormatException. When
        /// iscont is true the PDF is tagged as the document visualisation; when it is false or
        /// null, Guid.Empty is passed.
        /// </summary>
        public void AddAttachmentToDocument(Guid docGuid, SODFileAttachmentDTO attachment)
        {
            var memoryStream = new System.IO.MemoryStream(Convert.FromBase64String(attachment.content));
            CResult.Verify(ClientFacade.AddPdfToDocument(docGuid,
                attachment.iscont == true ? AttachmentContentTypes.Elements.DocumentVisualisation.Guid : Guid.Empty, attachment.filenm, memoryStream));
        }

        /// <summary>
        /// Does nothing when the lookup fails or returns a null document.
        /// </summary>
        public void AddLinkToDocument(Guid docGuid, Uri link, string description)
        {
            IDocument doc;
            if (FDocuments.GetDocument(new CIdentifier(docGuid), out doc).Success && doc != null)
            {
                //	Dodaj załącznik typu link (Linki) do dokumentu.
                doc.AddAttachment(new AttachmentLink(AttachmentContentType.Empty, link, description));
                //	Dokonaj utrwalenia wprowadzonych zmian w dokumencie.
                CResult.Verify(FDocuments.SaveDocument(doc));
            }
        }
    }
}
