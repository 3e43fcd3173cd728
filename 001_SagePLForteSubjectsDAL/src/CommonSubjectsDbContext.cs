/*
 * EF6 context over the two contractor check log tables. OnModelCreating adds the two entity
 * mappings, and the static constructor turns off database initialization, so the context works
 * against tables that already exist.
 */
using System.Data.Entity;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Forte.Subjects.DAL.Mappings;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;

namespace Sage.PL.Forte.Subjects.DAL
{
    /// <summary>
    /// EF6 context of the contractor check logs in schema Common (tables in common/Schema.sql).
    /// </summary>
    public class CommonSubjectsDbContext : BaseDbContext
    {
        static CommonSubjectsDbContext()
        {
            // With a null initializer, EF does not create, migrate or check the schema when the
            // context is first used.
            System.Data.Entity.Database.SetInitializer<CommonSubjectsDbContext>(null);
        }

        public DbSet<ContractorBankAccountWhiteListCheck> BankAccountWhiteListChecks { get; set; }

        public DbSet<ContractorVatPayerStatusCheck> VatPayerStatusChecks { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new ContractorBankAccountWhiteListCheckMap());
            modelBuilder.Configurations.Add(new ContractorVatPayerStatusCheckMap());
        }
    }
}
