/*
 * Keeps a list of SQL views and functions, each tied to a classification definition, and on
 * Refresh re-runs the matching system procedure for each one tied to the given definition. A view
 * or function is refreshed only if it was registered before Refresh is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Refreshes the registered views (sp_refreshview) and functions (sp_refreshsqlmodule) of a
    /// classification definition in the company database.
    /// </summary>
    public class ClassificationsDependentSqlViewsRefresher : IClassificationsDependentSqlViewsRefresher
    {
        /// <summary>
        /// Each entry holds the procedure to call, the object's name as passed to it, and the
        /// definition it depends on; a name registered twice is refreshed twice.
        /// </summary>
        private readonly List<Tuple<string, string, Guid>> dependencies = new List<Tuple<string, string, Guid>>();

        public void RegisterSqlViewClassificationDefDependency(string sqlViewName, Guid classificationDefinitionGuid)
        {
            dependencies.Add(Tuple.Create("sp_refreshview", sqlViewName, classificationDefinitionGuid));
        }

        public void RegisterSqlFunctionClassificationDefDependency(string sqlFunctionName, Guid classificationDefinitionGuid)
        {
            dependencies.Add(Tuple.Create("sp_refreshsqlmodule", sqlFunctionName, classificationDefinitionGuid));
        }

        public void Refresh(Guid classificationDefinitionGuid)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                // One connection serves every command; with no entry for the definition, it is
                // opened and closed without running anything.
                connection.Open();
                foreach (var dependency in dependencies.Where(d => d.Item3 == classificationDefinitionGuid))
                {
                    using (var command = new SqlCommand(dependency.Item1, connection) { CommandType = CommandType.StoredProcedure })
                    {
                        command.Parameters.AddWithValue(dependency.Item1 == "sp_refreshview" ? "@viewname" : "@name", dependency.Item2);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
