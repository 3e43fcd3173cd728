using System;
using System.Globalization;
using System.Linq;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>Recognises simple filters of the form "Field op literal".</summary>
    public static class ODataParseHelper
    {
        /// <summary>
        /// True when the filter is one comparison of a field with a literal, using one of the
        /// allowed operators (any comparison when none is given): "Shortcut eq 'ABC'" gives field
        /// "Shortcut", operator "eq", value "ABC".
        /// </summary>
        public static bool TryParseSimpleComparisonExpression(string filter, out ODataExpression expression, params string[] allowedOperators)
        {
            expression = null;
            ODataNode node;
            try
            {
                node = ODataCompileHelper.Compile(filter);
            }
            catch (FormatException)
            {
                return false;
            }
            if (node is OperatorExpression op && op.Left is PropertyExpression field && op.Right is ConstantExpression constant
                && op.Operator != "and" && op.Operator != "or"
                && (allowedOperators == null || allowedOperators.Length == 0 || allowedOperators.Contains(op.Operator, StringComparer.OrdinalIgnoreCase)))
            {
                expression = new ODataExpression
                {
                    Field = field,
                    Operator = op.Operator,
                    Value = constant.Value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : constant.Value?.ToString()
                };
                return true;
            }
            return false;
        }
    }
}
