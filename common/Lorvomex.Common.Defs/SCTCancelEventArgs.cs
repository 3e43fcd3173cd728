using System.ComponentModel;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Arguments of an event that a handler may cancel, giving the reason.
    /// </summary>
    public class SCTCancelEventArgs : CancelEventArgs
    {
        public string CancelReason { get; private set; }

        public void CancelEvent(string reason)
        {
            Cancel = true;
            CancelReason = reason;
        }
    }
}
