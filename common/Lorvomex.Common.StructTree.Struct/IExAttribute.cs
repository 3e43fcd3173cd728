namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A named extended attribute of an element.
    /// </summary>
    public interface IExAttribute
    {
        string Name { get; }
        object Value { get; set; }
    }
}
