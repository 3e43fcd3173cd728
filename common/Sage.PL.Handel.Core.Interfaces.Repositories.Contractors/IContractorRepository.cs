using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Contractors
{
    /// <summary>
    /// The company's contractors.
    /// </summary>
    public interface IContractorRepository
    {
        Contractor GetContractor(int id);

        /// <summary>The short data of all contractors, as a query of the working context.</summary>
        System.Linq.IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Contractors.ContractorsShort> GetContractorsShortIQueryable(Sage.PL.Common.Application.WorkingContext workingContext);
    }
}
