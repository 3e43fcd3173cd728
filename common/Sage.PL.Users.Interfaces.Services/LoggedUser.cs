namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>
    /// The user logged on to the program.
    /// </summary>
    public class LoggedUser
    {
        /// <summary>Id of the user in the company database.</summary>
        public int Id { get; set; }

        /// <summary>Login name of the user.</summary>
        public string Login { get; set; }
    }
}
