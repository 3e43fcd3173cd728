using System;
using System.Globalization;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A node of a compiled OData filter expression.</summary>
    public abstract class ODataNode
    {
        /// <summary>The node's value, with properties and functions read from the provider.</summary>
        public abstract object GetValue(IValueProvider valueProvider);

        /// <summary>The node's value as a condition: true, "true" (any case) or a non-zero number.</summary>
        public bool Evaluate(IValueProvider valueProvider)
        {
            var value = GetValue(valueProvider);
            switch (value)
            {
                case bool b: return b;
                case string s: return bool.TryParse(s, out var parsed) && parsed;
                case null: return false;
                default: return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            }
        }
    }
}
