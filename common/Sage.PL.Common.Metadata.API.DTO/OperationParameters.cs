using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// Parameters of a data operation. Reading a name that was not passed gives null instead of
    /// throwing, so callers may test optional flags such as "IsEdited" directly.
    /// </summary>
    public class OperationParameters : Dictionary<string, object>
    {
        public OperationParameters()
        {
        }

        public OperationParameters(IDictionary<string, object> source) : base(source ?? new Dictionary<string, object>())
        {
        }

        public new object this[string key]
        {
            get { return key != null && TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }
    }
}
