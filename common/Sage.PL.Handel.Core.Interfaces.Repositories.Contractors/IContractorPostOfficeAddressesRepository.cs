/*
 * Exposes the contractors' postal addresses as a query, where Khid links each address to its
 * contractor.
 */
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Contractors
{
    /// <summary>The postal addresses of the contractors.</summary>
    public interface IContractorPostOfficeAddressesRepository
    {
        IQueryable<ContractorPostOfficeAddresses> GetQueryable(WorkingContext workingContext);
    }
}
