/*
 * One posting line with separate debet and credit account/amount pairs. Each amount is nullable,
 * in both document currency and PLN, and IsParallel is a flag.
 */
namespace Sage.PL.SODImport.Model
{
    public class AccountingRecordDTO
    {
        public int Position { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public string DebetAccount { get; set; }
        public decimal? DebetAmount { get; set; }
        public decimal? DebetAmountPLN { get; set; }
        public string CreditAccount { get; set; }
        public decimal? CreditAmount { get; set; }
        public decimal? CreditAmountPLN { get; set; }
        public bool IsParallel { get; set; }
    }
}
