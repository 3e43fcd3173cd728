/*
 * Reads the dictionary of countries from HM.Countries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The dictionary of countries (HM.Countries).</summary>
    public class CountryRepository : ICountryRepository
    {
        public IEnumerable<Country> GetAll()
        {
            // There is no filter on IsActive, so inactive countries are included, and there is no
            // ORDER BY.
            return InventorySql.Read("SELECT Id, Shortcut, Name, IsActive FROM HM.Countries",
                r => new Country { Id = r.Get<int>("Id"), Shortcut = r.Get<string>("Shortcut"), Name = r.Get<string>("Name"), IsActive = r.Get<bool>("IsActive") });
        }

        public IEnumerable<Country> GetAll4Ist()
        {
            // Returns the same data as GetAll, read by a fresh query on each call.
            return GetAll();
        }
    }
}
