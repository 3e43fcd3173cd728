using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Identity of a stored object: its database id and its guid.
    /// </summary>
    public interface IIdentifier
    {
        int IntId { get; }
        Guid GuidId { get; }
    }
}
