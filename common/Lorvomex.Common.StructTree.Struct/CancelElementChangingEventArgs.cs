using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary element about to be changed or deleted; a handler may cancel it.
    /// </summary>
    public class CancelElementChangingEventArgs : SCTCancelDataChangingEventArgs
    {
        public CancelElementChangingEventArgs(IElement element, DataChangeType changeType)
            : base(changeType)
        {
            Element = element;
        }

        public IElement Element { get; }
    }
}
