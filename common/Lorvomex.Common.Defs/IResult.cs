namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Outcome of a facade call: success, or an error with its message.
    /// </summary>
    public interface IResult
    {
        bool Success { get; }
        bool Error { get; }
        string Message { get; }
    }
}
