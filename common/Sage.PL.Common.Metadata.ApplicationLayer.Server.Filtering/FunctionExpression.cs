using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A function call of a filter, such as substringof('a', Name); the value provider evaluates it.</summary>
    public class FunctionExpression : ODataNode
    {
        public FunctionExpression(string name, IList<ODataNode> arguments)
        {
            Name = name;
            Arguments = arguments;
        }

        public string Name { get; private set; }

        public IList<ODataNode> Arguments { get; private set; }

        public override object GetValue(IValueProvider valueProvider) => valueProvider.Get(this);
    }
}
