using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Result of a named operation. It starts as a success; <see cref="Check"/> takes over the
    /// error of a failed inner result, and <see cref="Verify"/> turns an error into an exception.
    /// </summary>
    public class CResult : IResult
    {
        public CResult(string operation)
        {
            Operation = operation;
        }

        public string Operation { get; }

        public string Message { get; private set; }

        public bool Error { get; private set; }

        public bool Success => !Error;

        /// <summary>
        /// A successful result of the named operation.
        /// </summary>
        public static CResult Ok(string operation) => new CResult(operation);

        /// <summary>
        /// A failed result of the named operation with the given message.
        /// </summary>
        public static CResult Fail(string operation, string message) =>
            new CResult(operation) { Error = true, Message = message };

        /// <summary>
        /// Takes over the error of <paramref name="result"/>, if it has one; returns whether this
        /// result is still a success.
        /// </summary>
        public bool Check(IResult result)
        {
            if (result != null && result.Error && !Error)
            {
                Error = true;
                Message = result.Message;
            }
            return Success;
        }

        /// <summary>
        /// <see cref="Check"/>, then <see cref="Verify"/> on this result.
        /// </summary>
        public void CheckAndVerify(IResult result)
        {
            Check(result);
            Verify(this);
        }

        /// <summary>
        /// Throws when the result is an error.
        /// </summary>
        public static void Verify(IResult result)
        {
            if (result != null && result.Error)
                throw new InvalidOperationException(result.Message);
        }

        /// <summary>Records an exception as the failure of this result.</summary>
        public void Add(Exception exception)
        {
            if (!Error)
            {
                Error = true;
                Message = exception.Message;
            }
        }

        public static implicit operator bool(CResult result) => result != null && result.Success;
    }
}
