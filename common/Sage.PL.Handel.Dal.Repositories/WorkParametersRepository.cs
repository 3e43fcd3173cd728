using System.Data.SqlClient;
using Sage.PL.Common.SQL.DAL;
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
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT NumericValue FROM dbo.WorkParameters WHERE Id = @id", connection);
                command.Parameters.AddWithValue("@id", id);
                var value = command.ExecuteScalar();
                return new WorkParameter { Id = id, NumericValue = value == null || value is System.DBNull ? 0 : (double)value };
            }
        }
    }
}
