using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories.Departments
{
    /// <summary>
    /// The company's departments.
    /// </summary>
    public interface IDepartmentRepository
    {
        /// <summary>All departments of the company.</summary>
        IEnumerable<Department> GetAll();

        /// <summary>The departments the user may work in.</summary>
        IList<Department> GetAllUserDepartments(int userId);
    }
}
