using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary: the elements of one element kind.
    /// </summary>
    public interface IDict
    {
        IIdentifier Kind { get; }

        string Title { get; }
    }
}
