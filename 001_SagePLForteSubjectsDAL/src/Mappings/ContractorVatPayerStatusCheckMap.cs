/*
 * Configures Entity Framework to store VAT payer status check records in the TaxPayersWLChecks
 * table of the Common schema, leaving the rest of the mapping to conventions.
 */
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using System.Data.Entity.ModelConfiguration;

namespace Sage.PL.Forte.Subjects.DAL.Mappings
{
    public class ContractorVatPayerStatusCheckMap : EntityTypeConfiguration<ContractorVatPayerStatusCheck>
    {
        public ContractorVatPayerStatusCheckMap()
        {
            ToTable("TaxPayersWLChecks", "Common");
        }
    }
}
