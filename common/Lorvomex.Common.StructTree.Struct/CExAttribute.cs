/*
 * A name/value pair of an element. The name is fixed and the value can be replaced; FElements
 * stores the value as text.
 */
namespace Lorvomex.Common.StructTree.Struct
{
    public class CExAttribute : IExAttribute
    {
        public CExAttribute(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }
}
