/*
 * Reads one contractor's kind and VAT payer flag through SqlAccess, and hands out the short
 * contractor list as a query of the working context's database context.
 */
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the contractors: one from SSCommon.STContractors (its kind is RodzajKhId), the short
    /// list through the working context's <see cref="TradeDbContext"/>.
    /// </summary>
    public class ContractorRepository : IContractorRepository
    {
        public Contractor GetContractor(int id)
        {
            // ISNULL turns a missing kind into 0, and FirstOrDefault returns null when no row has
            // the id. GetBoolean expects VATPayerActive not to be null.
            return SqlAccess.Query("SELECT Id, ISNULL(RodzajKhId, 0), VATPayerActive FROM SSCommon.STContractors WHERE Id = @id",
                reader => new Contractor { Id = reader.GetInt32(0), ContractorKindId = reader.GetInt32(1), VATPayerActive = reader.GetBoolean(2) },
                new SqlParameter("@id", id)).FirstOrDefault();
        }

        public IQueryable<ContractorsShort> GetContractorsShortIQueryable(WorkingContext workingContext)
        {
            // The context's set is returned as it is, so added filters run in the database and the
            // query can be used only while that context is alive.
            return workingContext.GetDbContext<TradeDbContext>().ContractorsShort;
        }
    }
}
