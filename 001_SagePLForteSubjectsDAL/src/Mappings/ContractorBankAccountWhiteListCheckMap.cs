/*
 * Configures Entity Framework to store bank-account white-list check records in the
 * BankAccountsWLChecks table of the Common schema, leaving the rest of the mapping to conventions.
 */
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using System.Data.Entity.ModelConfiguration;

namespace Sage.PL.Forte.Subjects.DAL.Mappings
{
    public class ContractorBankAccountWhiteListCheckMap : EntityTypeConfiguration<ContractorBankAccountWhiteListCheck>
    {
        public ContractorBankAccountWhiteListCheckMap()
        {
            ToTable("BankAccountsWLChecks", "Common");
        }
    }
}
