namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Filtering
{
    /// <summary>Gives the values of the properties and functions a compiled filter expression refers to.</summary>
    public interface IValueProvider
    {
        object Get(PropertyExpression property);

        object Get(FunctionExpression function);
    }
}
