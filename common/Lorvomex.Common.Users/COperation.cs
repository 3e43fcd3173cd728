using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Users
{
    /// <summary>
    /// An operation read from the operations table.
    /// </summary>
    public class COperation : IOperation
    {
        public IIdentifier Id { get; set; }

        public string Name { get; set; }
    }
}
