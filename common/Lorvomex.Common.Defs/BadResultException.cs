using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Thrown when an operation's result reports an error; carries that result.
    /// </summary>
    public class BadResultException : InvalidOperationException
    {
        public BadResultException(IResult result, string message) : base(message)
        {
            Result = result;
        }

        public IResult Result { get; }
    }
}
