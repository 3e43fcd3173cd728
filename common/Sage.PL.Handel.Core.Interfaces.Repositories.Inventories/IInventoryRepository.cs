using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Inventories
{
    /// <summary>
    /// The company's warehouses.
    /// </summary>
    public interface IInventoryRepository
    {
        /// <summary>The warehouses the user may work in.</summary>
        IEnumerable<Inventory> GetAllUserInventories(int userId);

        Inventory GetById(int id);
    }
}
