using System;
using Sage.PL.Handel.Interfaces.Enums;

namespace Sage.PL.Handel.Interfaces.Exceptions
{
    /// <summary>A record could not be locked because another user holds it.</summary>
    public class CreateLockException : Exception
    {
        public CreateLockException(int resourceId, Tables table, string message = null) : base(message)
        {
            ResourceId = resourceId;
            Table = table;
        }

        public int ResourceId { get; }

        public Tables Table { get; }
    }
}
