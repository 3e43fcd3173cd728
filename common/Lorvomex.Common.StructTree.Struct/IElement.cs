using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// An element of a dictionary (catalog, kind, marker, ...); ElementKind names its dictionary.
    /// </summary>
    public interface IElement
    {
        IIdentifier Id { get; set; }
        IIdentifier ElementKind { get; set; }
        string Title { get; set; }
        string Shortcut { get; set; }
        bool Active { get; set; }
        IExAttribute[] ExtendedAttributes { get; set; }
    }
}
