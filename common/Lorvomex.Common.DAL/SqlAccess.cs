using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Lorvomex.Common.Defs;
using Sage.PL.Common.SQL.DAL;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// Plain SqlClient access of the facades and repositories to the company database. Each call opens its own
    /// connection, which joins the ambient <see cref="TransScope"/> if there is one.
    /// </summary>
    internal static class SqlAccess
    {
        private static SqlConnection Open()
        {
            FCommonServer.OpenSession();
            var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString);
            connection.Open();
            return connection;
        }

        private static SqlCommand Command(SqlConnection connection, string sql, IEnumerable<SqlParameter> parameters)
        {
            var command = new SqlCommand(sql, connection);
            foreach (var parameter in parameters)
            {
                if (parameter.Value == null)
                    parameter.Value = DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// Runs the query and maps each row.
        /// </summary>
        public static List<T> Query<T>(string sql, Func<IDataRecord, T> map, params SqlParameter[] parameters)
        {
            var result = new List<T>();
            using (var connection = Open())
            using (var reader = Command(connection, sql, parameters).ExecuteReader())
                while (reader.Read())
                    result.Add(map(reader));
            return result;
        }

        /// <summary>
        /// Runs the statement and returns its first value, or null.
        /// </summary>
        public static object Scalar(string sql, params SqlParameter[] parameters)
        {
            using (var connection = Open())
            {
                var value = Command(connection, sql, parameters).ExecuteScalar();
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// Runs the statement and returns the number of rows it affected.
        /// </summary>
        public static int Execute(string sql, params SqlParameter[] parameters)
        {
            using (var connection = Open())
                return Command(connection, sql, parameters).ExecuteNonQuery();
        }

        /// <summary>
        /// Updates the row of <paramref name="id"/> in <paramref name="table"/>, or inserts it when
        /// the id is 0 (with a new guid when it has none); returns the row's identifier. Table and
        /// column names are the facades' own constants, the values go as parameters.
        /// </summary>
        public static CIdentifier Save(string table, IIdentifier id, IDictionary<string, object> values)
        {
            var parameters = new List<SqlParameter>();
            var names = new List<string>();
            foreach (var pair in values)
            {
                names.Add(pair.Key);
                parameters.Add(new SqlParameter("@" + pair.Key, pair.Value));
            }
            if (id != null && id.IntId > 0)
            {
                parameters.Add(new SqlParameter("@Id", id.IntId));
                var sets = string.Join(", ", names.ConvertAll(n => "[" + n + "] = @" + n));
                var guid = Scalar("UPDATE " + table + " SET " + sets + " OUTPUT inserted.Guid WHERE Id = @Id", parameters.ToArray());
                return new CIdentifier(id.IntId, guid == null ? id.GuidId : (Guid)guid);
            }
            var newGuid = id == null || id.GuidId == Guid.Empty ? Guid.NewGuid() : id.GuidId;
            parameters.Add(new SqlParameter("@Guid", newGuid));
            var columns = string.Join(", ", names.ConvertAll(n => "[" + n + "]"));
            var valueList = string.Join(", ", names.ConvertAll(n => "@" + n));
            var newId = Scalar("INSERT INTO " + table + " (Guid, " + columns + ") OUTPUT inserted.Id VALUES (@Guid, " + valueList + ")",
                parameters.ToArray());
            return new CIdentifier(Convert.ToInt32(newId), newGuid);
        }

        public static T Get<T>(this IDataRecord record, string column)
        {
            var value = record[column];
            return value == DBNull.Value ? default(T) : (T)value;
        }
    }
}
