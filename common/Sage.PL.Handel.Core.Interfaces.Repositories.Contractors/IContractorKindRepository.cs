/*
 * Declares a single read of contractor kinds, each carrying an id, shortcut and name.
 */
using System.Collections.Generic;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// The company's contractor kinds.
    /// </summary>
    public interface IContractorKindRepository
    {
        IEnumerable<ContractorKind> GetAll();
    }
}
