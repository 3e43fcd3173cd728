using Sage.PL.Subjects.Interfaces.Contractors.Services;

namespace Sage.PL.Subjects.Services.TaxPayer
{
    /// <summary>Trade data of contractors; the contractor operations service calls none of it.</summary>
    public class ContractorTradeDataRepository : IContractorTradeDataRepository
    {
    }
}
