/*
 * Reads departments by plain SQL, either all of them or only those a user is linked to through
 * dbo.UserDepartments. Both queries share one row mapper that reads columns by position.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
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
            return Read("SELECT d.Id, d.Shortcut, d.Code, d.IsActive FROM dbo.Departments d");
        }

        public IList<Department> GetAllUserDepartments(int userId)
        {
            // A user with no rows in dbo.UserDepartments gets an empty list.
            return Read("SELECT d.Id, d.Shortcut, d.Code, d.IsActive FROM dbo.Departments d JOIN dbo.UserDepartments u ON u.DepartmentId = d.Id WHERE u.UserId = @user", new SqlParameter("@user", userId));
        }

        /// <summary>
        /// Columns are read by position, so every SELECT passed here must keep the order Id,
        /// Shortcut, Code, IsActive. Code is read with as string, so a database null becomes null,
        /// while Id, Shortcut and IsActive must not be null.
        /// </summary>
        private static List<Department> Read(string sql, params SqlParameter[] parameters)
        {
            return SqlAccess.Query(sql,
                reader => new Department { Id = reader.GetInt32(0), Shortcut = reader.GetString(1), Code = reader[2] as string, IsActive = reader.GetBoolean(3) },
                parameters);
        }
    }
}
