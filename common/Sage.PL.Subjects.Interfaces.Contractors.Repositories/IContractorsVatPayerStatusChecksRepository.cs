/*
 * Log store for VAT payer status checks: insert a row or read one by id.
 */
using Sage.PL.Subjects.Interfaces.Contractors.DTO;

namespace Sage.PL.Subjects.Interfaces.Contractors.Repositories
{
    public interface IContractorsVatPayerStatusChecksRepository
    {
        ContractorVatPayerStatusCheck GetById(int id);
        void Insert(ContractorVatPayerStatusCheck vatPayerCheck);
    }
}
