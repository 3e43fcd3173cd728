/*
 * Stores and reads bank-account white-list check records through CommonSubjectsDbContext, opening
 * a new context on each call and disposing it before returning. Insert adds one record and saves
 * it at once. GetById fetches a single record. GetByEvidenceNumberAndDate builds an untracked
 * query from whichever criteria are supplied.
 */
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    public class ContractorsBankAccountWhiteListChecksRepository : IContractorsBankAccountWhiteListChecksRepository
    {
        public void Insert(ContractorBankAccountWhiteListCheck whiteListCheck)
        {
            using (var context = new CommonSubjectsDbContext())
            {
                context.Set<ContractorBankAccountWhiteListCheck>().Add(whiteListCheck);
                context.SaveChanges();
            }
        }

        public ContractorBankAccountWhiteListCheck GetById(int id)
        {
            using (var context = new CommonSubjectsDbContext())
            {
                return context.Set<ContractorBankAccountWhiteListCheck>()
                    .FirstOrDefault(x => x.Id == id);
            }
        }

        public IEnumerable<ContractorBankAccountWhiteListCheck> GetByEvidenceNumberAndDate(
            string evidence = null, DateTime? startDate = null, DateTime? endDate = null)
        {
            // A query needs an evidence number or a full date range. For example, evidence null
            // with only startDate set throws here, while evidence given with no dates returns
            // every check for that number.
            if (evidence == null && (!startDate.HasValue || !endDate.HasValue))
            {
                throw new ArgumentNullException("NIP/REGON lub przedział czasowy jest wymagany");
            }

            using (var context = new CommonSubjectsDbContext())
            {
                IQueryable<ContractorBankAccountWhiteListCheck> query = context.Set<ContractorBankAccountWhiteListCheck>()
                    .AsNoTracking()
                    .AsQueryable();

                if (evidence != null)
                {
                    // The same string is compared with both the NIP and the REGON column, so
                    // either identifier finds the record.
                    query = query.Where(x => x.ContractorNip == evidence || x.ContractorRegon == evidence);
                }
                if (startDate.HasValue)
                {
                    // Both date bounds are inclusive, and one bound on its own is allowed when
                    // evidence is given.
                    query = query.Where(x => x.CheckTime >= startDate);
                }
                if (endDate.HasValue)
                {
                    query = query.Where(x => x.CheckTime <= endDate);
                }

                // ToList runs the query before the context is disposed, so callers get a filled
                // list rather than a deferred query.
                return query.ToList();
            }
        }
    }
}
