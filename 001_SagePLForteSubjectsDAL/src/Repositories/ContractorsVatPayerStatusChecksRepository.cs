/*
 * Stores and reads VAT payer status check records through CommonSubjectsDbContext, creating and
 * disposing a new context on each call. GetById returns null when no record has the id, and Insert
 * saves the added record at once.
 */
using System.Data.Entity;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using System.Linq;

namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    public class ContractorsVatPayerStatusChecksRepository : IContractorsVatPayerStatusChecksRepository
    {
        public ContractorVatPayerStatusCheck GetById(int id)
        {
            using (var context = new CommonSubjectsDbContext())
            {
                return context.Set<ContractorVatPayerStatusCheck>()
                    .FirstOrDefault(x => x.Id == id);
            }
        }

        public void Insert(ContractorVatPayerStatusCheck vatPayerCheck)
        {
            using (var context = new CommonSubjectsDbContext())
            {
                context.Set<ContractorVatPayerStatusCheck>().Add(vatPayerCheck);
                context.SaveChanges();
            }
        }
    }
}
