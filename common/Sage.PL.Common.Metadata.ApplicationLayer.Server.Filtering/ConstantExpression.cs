namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A literal of a filter: a string, a number, true, false or null.</summary>
    public class ConstantExpression : ODataNode
    {
        public ConstantExpression(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }

        public override object GetValue(IValueProvider valueProvider) => Value;
    }
}
