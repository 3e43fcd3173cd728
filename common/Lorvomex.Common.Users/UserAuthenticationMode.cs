namespace Lorvomex.Common.Users
{
    /// <summary>
    /// How a user signs in.
    /// </summary>
    public enum UserAuthenticationMode
    {
        Password = 0,
        Integrated = 1
    }
}
