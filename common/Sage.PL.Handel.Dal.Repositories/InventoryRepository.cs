using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.SQL.DAL;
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
            var result = new List<Inventory>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT i.Id, i.Shortcut, i.IsActive FROM dbo.Inventories i JOIN dbo.UserInventories u ON u.InventoryId = i.Id WHERE u.UserId = @user", connection);
                command.Parameters.AddWithValue("@user", userId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new Inventory { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), IsActive = reader.GetBoolean(2) });
                    }
                }
            }
            return result;
        }

        /// <summary>One warehouse by id; null when there is none.</summary>
        public Inventory GetById(int id)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT i.Id, i.Shortcut, i.IsActive FROM dbo.Inventories i WHERE i.Id = @id", connection);
                command.Parameters.AddWithValue("@id", id);
                using (var reader = command.ExecuteReader())
                {
                    return reader.Read() ? new Inventory { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), IsActive = reader.GetBoolean(2) } : null;
                }
            }
        }
    }
}
