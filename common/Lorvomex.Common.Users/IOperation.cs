using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// An operation that users are granted access to.
    /// </summary>
    public interface IOperation
    {
        IIdentifier Id { get; }

        string Name { get; }
    }
}
