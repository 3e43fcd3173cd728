namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Arguments of a data change about to happen, which a handler may cancel.
    /// </summary>
    public class SCTCancelDataChangingEventArgs : SCTCancelEventArgs
    {
        public SCTCancelDataChangingEventArgs(DataChangeType changeType)
        {
            ChangeType = changeType;
        }

        public DataChangeType ChangeType { get; }
    }
}
