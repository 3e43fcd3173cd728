/*
 * A plain element record: a new one starts active, with fresh identifier objects and an empty,
 * non-null attribute array.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    public class CElement : IElement
    {
        public IIdentifier Id { get; set; } = new CIdentifier();
        public IIdentifier ElementKind { get; set; } = new CIdentifier();
        public string Title { get; set; }
        public string Shortcut { get; set; }
        public bool Active { get; set; } = true;
        public IExAttribute[] ExtendedAttributes { get; set; } = new IExAttribute[0];
    }
}
