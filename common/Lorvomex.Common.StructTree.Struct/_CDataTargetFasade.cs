using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// The data target (record) an element of the structure tree stands for, as the native data
    /// layer addresses it: by its identifier.
    /// </summary>
    public class _CDataTargetFasade
    {
        public _CDataTargetFasade(IIdentifier id)
        {
            Id = id;
        }

        public IIdentifier Id { get; }

        public static implicit operator _CDataTargetFasade(CElement element) => new _CDataTargetFasade(element.Id);
    }
}
