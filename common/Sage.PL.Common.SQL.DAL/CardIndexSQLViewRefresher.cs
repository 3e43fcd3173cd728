using System;
using System.Data;
using System.Data.SqlClient;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Keeps the SQL view of a card index in step with the additional-fields classification its
    /// columns come from: the view's metadata is refreshed (sp_refreshview) when the card index is
    /// set up.
    /// </summary>
    public class CardIndexSQLViewRefresher
    {
        /// <summary>Name of the view (schema HM).</summary>
        public string ViewName { get; private set; }

        /// <summary>Identifier of what the view's extra columns come from (the card index's classification).</summary>
        public Guid ClassificationGuid { get; private set; }

        /// <summary>1 when ClassificationGuid names a classification definition, else 0.</summary>
        public int ClassificationKind { get; private set; }

        public void Init(string viewName, Guid classificationGuid, int classificationKind = 0)
        {
            ViewName = viewName;
            ClassificationGuid = classificationGuid;
            ClassificationKind = classificationKind;
            Refresh();
        }

        /// <summary>Refreshes the view's metadata in the company database.</summary>
        public void Refresh()
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            using (var command = new SqlCommand("sp_refreshview", connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.AddWithValue("@viewname", "[HM].[" + ViewName + "]");
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
