using System.Collections.Generic;

namespace Sage.PL.App.Interfaces.BasUpdate
{
    /// <summary>A change of one record of a table, as the change notifications report it.</summary>
    public class BasUpdateInfoEx
    {
        private readonly IDictionary<string, string> fields;

        public BasUpdateInfoEx(string table, int recordId, OperationType operation, bool isLocalChange, IDictionary<string, string> fields = null)
        {
            Table = table;
            RecordId = recordId;
            Operation = operation;
            this.isLocalChange = isLocalChange;
            this.fields = fields ?? new Dictionary<string, string>();
        }

        public string Table { get; }

        public int RecordId { get; }

        public OperationType Operation { get; }

        /// <summary>True when the change was made in this session.</summary>
        public readonly bool isLocalChange;

        /// <summary>True when the notification carries field values.</summary>
        public bool HasData()
        {
            return fields.Count > 0;
        }

        /// <summary>The field's value as a number; null when it is missing or not a number.</summary>
        public int? FieldToInt(string fieldName)
        {
            string text;
            int value;
            return fields.TryGetValue(fieldName, out text) && int.TryParse(text, out value) ? value : (int?)null;
        }
    }
}
