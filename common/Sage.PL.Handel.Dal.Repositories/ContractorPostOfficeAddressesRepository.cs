/*
 * Gives the contractors' postal addresses from HM.ContractorPostOfficeAddresses as an IQueryable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The postal addresses of the contractors (HM.ContractorPostOfficeAddresses).</summary>
    public class ContractorPostOfficeAddressesRepository : IContractorPostOfficeAddressesRepository
    {
        public IQueryable<ContractorPostOfficeAddresses> GetQueryable(WorkingContext workingContext)
        {
            // The rows come from InventorySql and are wrapped with AsQueryable, so filters added
            // later, for example on Khid, run in memory on the rows read rather than in SQL.
            return InventorySql.Read("SELECT Id, Khid, Name FROM HM.ContractorPostOfficeAddresses",
                r => new ContractorPostOfficeAddresses { Id = r.Get<int>("Id"), Khid = r.Get<int>("Khid"), Name = r.Get<string>("Name") }).AsQueryable();
        }
    }
}
