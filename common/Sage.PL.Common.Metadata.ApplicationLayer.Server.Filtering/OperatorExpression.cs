/*
 * Evaluates one operator node of a compiled filter. Logical operators turn their operands into
 * conditions through Evaluate. Comparisons read both operand values, convert a string on one side
 * to the bool or decimal on the other through Coerce, and then compare.
 */
using System;
using System.Globalization;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>
    /// A logical (and, or, not) or comparison (eq, ne, gt, ge, lt, le) operator. A comparison
    /// converts the value read from the data to the literal's type (bool, number) before comparing;
    /// two texts are compared ordinally.
    /// </summary>
    public class OperatorExpression : ODataNode
    {
        public OperatorExpression(string op, ODataNode left, ODataNode right = null)
        {
            Operator = op;
            Left = left;
            Right = right;
        }

        public string Operator { get; private set; }

        public ODataNode Left { get; private set; }

        public ODataNode Right { get; private set; }

        public override object GetValue(IValueProvider valueProvider)
        {
            switch (Operator)
            {
                case "not": return !Left.Evaluate(valueProvider);
                // The && and || operators short-circuit, so the right operand is not read when the
                // left one decides.
                case "and": return Left.Evaluate(valueProvider) && Right.Evaluate(valueProvider);
                case "or": return Left.Evaluate(valueProvider) || Right.Evaluate(valueProvider);
            }
            var left = Left.GetValue(valueProvider);
            var right = Right.GetValue(valueProvider);
            // Coercion runs both ways so a string on either side meets the literal's type: data
            // "5" against the literal 5 becomes 5m.
            Coerce(ref left, right);
            Coerce(ref right, left);
            // A failed conversion also gives null: data "abc" against 5 makes eq false, ne true
            // and every ordering false.
            if (left == null || right == null)
            {
                var same = left == null && right == null;
                return Operator == "eq" ? same : Operator == "ne" ? !same : (object)false;
            }
            // Other pairs use the left value's CompareTo, so both sides must be of one comparable
            // type.
            var comparison = left is string ls && right is string rs
                ? string.CompareOrdinal(ls, rs)
                : ((IComparable)left).CompareTo(right);
            switch (Operator)
            {
                case "eq": return comparison == 0;
                case "ne": return comparison != 0;
                case "gt": return comparison > 0;
                case "ge": return comparison >= 0;
                case "lt": return comparison < 0;
                case "le": return comparison <= 0;
                default: throw new NotSupportedException(Operator);
            }
        }

        private static void Coerce(ref object value, object other)
        {
            if (!(value is string text))
            {
                return;
            }
            if (other is bool)
            {
                value = bool.TryParse(text, out var b) ? (object)b : null;
            }
            else if (other is decimal)
            {
                // NumberStyles.Any also accepts exponents and currency symbols, unlike the number
                // parsing in ODataCompileHelper.
                value = decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? (object)d : null;
            }
        }
    }
}
