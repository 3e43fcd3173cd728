using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reads the work parameters from dbo.WorkParameters; a parameter with no row reads as 0.
    /// </summary>
    public class WorkParametersRepository : IWorkParametersRepository
    {
        /// <summary>From the program's configuration (appSettings "AutoSaveDocumentToBuffer").</summary>
        public bool AutoSaveDocumentToBuffer()
        {
            bool value;
            return bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["AutoSaveDocumentToBuffer"], out value) && value;
        }

        /// <summary>From the program's configuration (appSettings "CanGetDefaultAddress").</summary>
        public bool CanGetDefaultAddress()
        {
            bool value;
            return bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["CanGetDefaultAddress"], out value) && value;
        }

        public WorkParameter GetParameterById(int id)
        {
            var value = SqlAccess.Scalar("SELECT NumericValue FROM dbo.WorkParameters WHERE Id = @id", new SqlParameter("@id", id));
            return new WorkParameter { Id = id, NumericValue = value == null || value is System.DBNull ? 0 : (double)value };
        }
    }
}
