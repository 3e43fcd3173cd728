using System;

namespace Lorvomex.Common.DAL
{
    /// <summary>
    /// This process's session with the company database; RuntimeUID tells its changes from those
    /// of other sessions.
    /// </summary>
    public class CommonSession
    {
        public Guid RuntimeUID { get; } = Guid.NewGuid();
    }
}
