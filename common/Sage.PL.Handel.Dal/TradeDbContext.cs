/*
 * Maps contractor, product and document-header DTOs onto HM views and the HM.DK table for Entity
 * Framework 6, which reads them through the DbSets.
 */
using System.Data.Entity;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Dal
{
    /// <summary>
    /// EF6 context of the trade data read by the card indexes and look-ups (views of schema HM).
    /// </summary>
    public class TradeDbContext : BaseDbContext
    {
        static TradeDbContext()
        {
            // A null initializer makes EF skip creating or checking the database, so the mapped
            // views and tables must already exist.
            System.Data.Entity.Database.SetInitializer<TradeDbContext>(null);
        }

        public DbSet<ContractorsShort> ContractorsShort { get; set; }

        public DbSet<ContractorsBaseWithoutGUK> ContractorsBaseWithoutGUK { get; set; }

        public DbSet<ProductsShort> ProductsShort { get; set; }

        public DbSet<Sage.PL.Handel.Interfaces.DTO.Documents.DocumentHeader> DocumentHeaders { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ContractorsShort>().ToTable("ContractorsShortView", "HM");
            modelBuilder.Entity<ProductsShort>().ToTable("ProductsShortView", "HM");
            // DocumentNumber is read from the column "kod", while Id keeps its own name.
            modelBuilder.Entity<Sage.PL.Handel.Interfaces.DTO.Documents.DocumentHeader>().ToTable("DK", "HM").Property(d => d.DocumentNumber).HasColumnName("kod");
            modelBuilder.Entity<ContractorsBaseWithoutGUK>().ToTable("ContractorsBaseViewWithoutGUK", "HM");
            // ContractorsBase has no DbSet here. Its inherited properties are mapped into
            // ContractorsBaseView itself rather than into a separate base table.
            modelBuilder.Entity<ContractorsBase>().Map(m =>
            {
                m.MapInheritedProperties();
                m.ToTable("ContractorsBaseView", "HM");
            });
        }
    }
}
