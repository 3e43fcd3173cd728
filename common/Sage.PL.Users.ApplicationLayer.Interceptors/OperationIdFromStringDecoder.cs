using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Users.ApplicationLayer.Interceptors
{
    /// <summary>
    /// Turns the text of an operation id into the operation's identifier.
    /// </summary>
    public class OperationIdFromStringDecoder : IOperationIdFromStringDecoder
    {
    }
}
