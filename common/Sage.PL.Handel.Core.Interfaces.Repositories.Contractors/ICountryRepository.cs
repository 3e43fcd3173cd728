using System.Collections.Generic;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Contractors
{
    /// <summary>The dictionary of countries.</summary>
    public interface ICountryRepository
    {
        IEnumerable<Country> GetAll();

        /// <summary>All countries, read for the lists of the document screens.</summary>
        IEnumerable<Country> GetAll4Ist();
    }
}
