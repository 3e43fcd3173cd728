using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// A query condition on one column: equal to a value, or in a list of values.
    /// </summary>
    public class CCondition
    {
        public CCondition(SSColumn column, SSOperationType operation, object value)
        {
            Column = column;
            Operation = operation;
            Value = value;
        }

        public SSColumn Column { get; }

        public SSOperationType Operation { get; }

        public object Value { get; }

        /// <summary>
        /// The values the condition compares with: the list of a kIn condition, else the one value.
        /// </summary>
        public IList<object> Values =>
            Operation == SSOperationType.kIn && Value is IEnumerable list && !(Value is string)
                ? list.Cast<object>().ToList()
                : new List<object> { Value };

        /// <summary>
        /// The condition as T-SQL on <paramref name="alias"/>, its values added to
        /// <paramref name="parameters"/> as parameters; a null value compares with IS NULL.
        /// </summary>
        public string ToSql(string alias, IList<SqlParameter> parameters)
        {
            var column = alias + ".[" + Column.Name + "]";
            var parts = new List<string>();
            foreach (var value in Values)
            {
                if (value == null)
                {
                    parts.Add(column + " IS NULL");
                    continue;
                }
                var name = "@p" + parameters.Count;
                parameters.Add(new SqlParameter(name, value));
                parts.Add(column + " = " + name);
            }
            return parts.Count == 0 ? "1 = 0" : "(" + string.Join(" OR ", parts) + ")";
        }
    }
}
