namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>
    /// Turns the text of an operation id into the operation's identifier.
    /// </summary>
    public interface IOperationIdFromStringDecoder
    {
    }
}
