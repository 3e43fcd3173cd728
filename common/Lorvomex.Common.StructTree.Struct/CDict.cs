using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary of one element kind.
    /// </summary>
    public class CDict : IDict
    {
        public CDict(IIdentifier kind, string title)
        {
            Kind = kind;
            Title = title;
        }

        public IIdentifier Kind { get; }

        public string Title { get; }
    }
}
