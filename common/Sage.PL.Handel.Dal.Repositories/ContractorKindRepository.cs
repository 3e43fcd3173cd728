/*
 * Lists the contractor kinds of the company database through SqlAccess.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The contractor kinds of the company database (dbo.ContractorKinds).
    /// </summary>
    public class ContractorKindRepository : IContractorKindRepository
    {
        public IEnumerable<ContractorKind> GetAll()
        {
            // The rows come back ordered by Shortcut, each mapped to an id, a shortcut and a name.
            return SqlAccess.Query("SELECT Id, Shortcut, Name FROM dbo.ContractorKinds ORDER BY Shortcut",
                r => new ContractorKind { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name") });
        }
    }
}
