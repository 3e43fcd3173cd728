using Lorvomex.Common.Defs;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// A database upgrade about to start; a handler may cancel it.
    /// </summary>
    public class StartingUpgradeEventArgs : SCTCancelEventArgs
    {
    }
}
