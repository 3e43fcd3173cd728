/*
 * Wraps SqlAccess so that callers pass parameters as alternating name and value arguments, and
 * maps reader columns by name, turning database nulls into defaults. It also holds the delivery
 * column list and its mapper, which the inventory queries share whenever they join
 * HM.WarehouseDeliveries as d.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.DBO.Documents;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Runs the parameterized queries of the inventory document repositories and services.</summary>
    internal static class InventorySql
    {
        public static List<T> Read<T>(string sql, Func<SqlDataReader, T> map, params object[] nameValuePairs)
        {
            // The mapper receives the record cast to SqlDataReader, so it can use the Get
            // extension below.
            return SqlAccess.Query(sql, record => map((SqlDataReader)record), Parameters(nameValuePairs));
        }

        public static object Scalar(string sql, params object[] nameValuePairs)
        {
            return SqlAccess.Scalar(sql, Parameters(nameValuePairs));
        }

        public static int Execute(string sql, params object[] nameValuePairs)
        {
            return SqlAccess.Execute(sql, Parameters(nameValuePairs));
        }

        private static SqlParameter[] Parameters(object[] nameValuePairs)
        {
            var parameters = new List<SqlParameter>();
            // Pairs are taken two at a time: ("@product", 5, "@inventory", 2) gives two
            // parameters, and a trailing name with no value is skipped. Values stay typed as
            // object, so SqlParameter's (string, object) constructor is chosen even for a zero.
            for (var i = 0; i + 1 < nameValuePairs.Length; i += 2)
            {
                parameters.Add(new SqlParameter((string)nameValuePairs[i], nameValuePairs[i + 1]));
            }
            return parameters.ToArray();
        }

        public static T Get<T>(this SqlDataReader reader, string column)
        {
            var value = reader[column];
            // DBNull gives default(T): null for reference and nullable types, 0 or false
            // otherwise. Other values are converted to T, or to its underlying type when T is
            // nullable, so an int column read as int? is converted to int and then unboxed into
            // the nullable.
            return value is DBNull ? default(T) : (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        public static WarehouseDeliveryDBO Delivery(SqlDataReader r) => new WarehouseDeliveryDBO
        {
            Id = r.Get<int>("DeliveryId"),
            Guid = r.Get<Guid>("DeliveryGuid"),
            InventoryId = r.Get<int>("InventoryId"),
            Name = r.Get<string>("Name"),
            CountryOfOriginId = r.Get<int?>("CountryOfOriginId"),
            Date = r.Get<DateTime?>("Date"),
            IsExhausted = r.Get<bool>("IsExhausted"),
            IsIssued = r.Get<bool>("IsIssued"),
            Price = r.Get<decimal>("Price"),
            StockQuantity = r.Get<decimal>("StockQuantity"),
            StockValue = r.Get<decimal>("StockValue"),
            AvailableQuantity = r.Get<decimal>("AvailableQuantity"),
            AvailableValue = r.Get<decimal>("AvailableValue"),
            IsQuantitativeReservation = r.Get<bool>("IsQuantitativeReservation")
        };

        /// <summary>
        /// Delivery reads the aliases DeliveryId and DeliveryGuid, so any query using it must
        /// select these columns from a table aliased d.
        /// </summary>
        public const string DeliveryColumns = "d.Id AS DeliveryId, d.Guid AS DeliveryGuid, d.InventoryId, d.Name, d.CountryOfOriginId, d.Date, d.IsExhausted, d.IsIssued, d.Price, d.StockQuantity, d.StockValue, d.AvailableQuantity, d.AvailableValue, d.IsQuantitativeReservation";
    }
}
