using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Reads the cash and bank registers.</summary>
    public interface ICashRegistryRepository
    {
        IList<CashRegistry> GetAll();
    }
}
