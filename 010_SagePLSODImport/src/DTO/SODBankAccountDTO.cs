/*
 * Data holder for bank_account on SODVatNoteDetailDTO, with nullable ids and flags and no
 * behavior.
 */
namespace Sage.PL.SODImport.DTO
{    
    public class SODBankAccountDTO
    {
        public int? accoid { get; set; }
        public string baname { get; set; }
        public string swift_ { get; set; }
        /// <summary>
        /// number is a string, the same type as the accountNo that
        /// IBankAccountsRepository.GetByAccountNoForContractor takes.
        /// </summary>
        public string number { get; set; }
        public string cursmb { get; set; }
        public bool? isappr { get; set; }
        public bool? is_del { get; set; }
        public bool? is_def { get; set; }
        public string addat { get; set; }
        public int? contid { get; set; }
        public int? appuid { get; set; }
        public string appdat { get; set; }
    }
}
