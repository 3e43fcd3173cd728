/*
 * Passes the change type and an optional remote notification to DataChangedEventArgs and keeps the
 * element; FElements raises it with no notification after its own saves.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// A dictionary element that was changed.
    /// </summary>
    public class ElementChangedEventArgs : DataChangedEventArgs
    {
        public ElementChangedEventArgs(IElement element, DataChangeType changeType, RemoteNotification remoteNotification = null)
            : base(changeType, remoteNotification)
        {
            Element = element;
        }

        public IElement Element { get; }
    }
}
