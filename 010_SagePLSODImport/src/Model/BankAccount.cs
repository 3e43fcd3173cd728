/*
 * Bank account entry pairing an Id with a bank name and an account number.
 */
namespace Sage.PL.SODImport.Model
{
    public class BankAccount
    {
        public int Id { get; set; }
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
    }
}
