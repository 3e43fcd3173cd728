/*
 * Full record of one document as ISODApiService.GetInvoiceDetails returns it, and the input that
 * IPurchaseDocumentService.PreparePurchaseDocument, IDocumentIssueService.PurchaseDocumentIssue
 * and IDecreeService.AddAccountDataToDocument take. It nests contacts, employee, organization
 * unit, exchange rate, bank account and several typed lists, and has no behavior of its own.
 */
using System;
using System.Collections.Generic;

namespace Sage.PL.SODImport.DTO
{
    public class SODVatNoteDetailDTO
    {
        public int? doc_id { get; set; }
        /// <summary>
        /// The DateTime? properties here hold parsed values, unlike the string-typed properties of
        /// the same kind on nested DTOs such as SODVatNoteCostDTO.
        /// </summary>
        public DateTime? crtdat { get; set; }
        public DateTime? seldat { get; set; }
        public string number { get; set; }
        public decimal? amount { get; set; }
        public decimal? netto_ { get; set; }
        public decimal? vat___ { get; set; }
        public string cursmb { get; set; }
        public DateTime? paytrm { get; set; }
        public DateTime? paydat { get; set; }
        public decimal? payed_ { get; set; }
        public string bkacnr { get; set; }
        public DateTime? adddat { get; set; }
        public DateTime? in_dat { get; set; }
        public DateTime? posdat { get; set; }
        public string form__ { get; set; }
        public bool? copyca { get; set; }
        public bool? ownres { get; set; }
        public string code__ { get; set; }
        /// <summary>
        /// seller, buyer and recipient all use SODContactDTO, and each can be null on its own.
        /// </summary>
        public SODContactDTO seller { get; set; }
        public SODContactDTO buyer { get; set; }
        public SODContactDTO recipient { get; set; }
        public SODEmployeeDTO employee { get; set; }
        public SODOrganizationUnitDTO organization_unit { get; set; }
        public bool? iscorc { get; set; }
        public string dscrpt { get; set; }
        public string fixinf { get; set; }
        public bool? splpay { get; set; }
        public bool? whilst { get; set; }
        public string rk_sym { get; set; }
        public string evdnum { get; set; }
        public string relnmb { get; set; }
        public int? rel_to { get; set; }
        public SODCorrectedDocumentDTO corrected_document { get; set; }
        public SODExchangeRateDTO exchange_rate { get; set; }
        public bool? payment_blocked { get; set; }
        /// <summary>
        /// None of the List properties has an initializer, so each stays null until something
        /// assigns it; check for null before iterating.
        /// </summary>
        public List<SODFkVatDecompositionListDTO> fk_vat_decomposition_list { get; set; }
        public bool? is_exp { get; set; }
        public string ex_sym { get; set; }
        /// <summary>
        /// tpstid is a string here, while SODTypeOfProcessStateDTO declares tpstid as int?, so
        /// matching the two needs a conversion.
        /// </summary>
        public string tpstid { get; set; }
        public List<SODVatNoteCostDTO> vatnote_costs { get; set; }
        public List<SODVatRegisterDTO> vat_register { get; set; }
        /// <summary>
        /// basic_accounting and parallel_accounting share SODDecreeDTO as element type, which also
        /// carries its own parall flag.
        /// </summary>
        public List<SODDecreeDTO> basic_accounting { get; set; }
        public List<SODDecreeDTO> parallel_accounting { get; set; }
        public List<SODAttachmentDTO> attachments { get; set; }
        public List<SODJpkProceduresDTO> jpk_procedures { get; set; }
        public List<SODFeaturesDTO> features { get; set; }
        public SODBankAccountDTO bank_account { get; set; }
        public SODTypeOfProcessStateDTO type_of_process_state { get; set; }
        public SODTypeOfAccountantDocumentDTO type_of_accountant_document { get; set; }
        public SODFormOfPaymentDTO form_of_payment { get; set; }
    }
}
