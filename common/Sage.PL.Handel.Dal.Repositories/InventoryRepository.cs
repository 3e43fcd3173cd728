using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the warehouses from the company database: dbo.Inventories, with the user's access in
    /// dbo.UserInventories (one row per user and warehouse).
    /// </summary>
    public class InventoryRepository : IInventoryRepository
    {
        public IEnumerable<Inventory> GetAllUserInventories(int userId)
        {
            return SqlAccess.Query("SELECT i.Id, i.Shortcut, i.IsActive FROM dbo.Inventories i JOIN dbo.UserInventories u ON u.InventoryId = i.Id WHERE u.UserId = @user",
                reader => new Inventory { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), IsActive = reader.GetBoolean(2) },
                new SqlParameter("@user", userId));
        }

        /// <summary>One warehouse by id; null when there is none.</summary>
        public Inventory GetById(int id)
        {
            return SqlAccess.Query("SELECT i.Id, i.Shortcut, i.IsActive FROM dbo.Inventories i WHERE i.Id = @id",
                reader => new Inventory { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), IsActive = reader.GetBoolean(2) },
                new SqlParameter("@id", id)).FirstOrDefault();
        }
    }
}
