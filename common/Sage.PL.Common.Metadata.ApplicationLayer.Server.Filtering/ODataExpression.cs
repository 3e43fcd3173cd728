namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A simple comparison of a filter: a field, an operator and the literal's text.</summary>
    public class ODataExpression
    {
        public PropertyExpression Field { get; set; }

        public string Operator { get; set; }

        public string Value { get; set; }
    }
}
