using System.Collections.Generic;
using System.Data.SqlClient;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.Repositories.Departments;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the departments from the company database: dbo.Departments, with the user's access in
    /// dbo.UserDepartments (one row per user and department).
    /// </summary>
    public class DepartmentRepository : IDepartmentRepository
    {
        public IEnumerable<Department> GetAll()
        {
            return Read("SELECT d.Id, d.Shortcut, d.Code, d.IsActive FROM dbo.Departments d", null);
        }

        public IList<Department> GetAllUserDepartments(int userId)
        {
            return Read("SELECT d.Id, d.Shortcut, d.Code, d.IsActive FROM dbo.Departments d JOIN dbo.UserDepartments u ON u.DepartmentId = d.Id WHERE u.UserId = @user", userId);
        }

        private static List<Department> Read(string sql, int? userId)
        {
            var result = new List<Department>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand(sql, connection);
                if (userId.HasValue)
                {
                    command.Parameters.AddWithValue("@user", userId.Value);
                }
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(new Department { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), Code = reader[2] as string, IsActive = reader.GetBoolean(3) });
                    }
                }
            }
            return result;
        }
    }
}
