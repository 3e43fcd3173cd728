namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>A property of the filtered data, by name (a relative path such as "Address/City" is allowed).</summary>
    public class PropertyExpression : ODataNode
    {
        public PropertyExpression(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The property name as written in the filter.</summary>
        public string Value => Name;

        public override object GetValue(IValueProvider valueProvider) => valueProvider.Get(this);
    }
}
