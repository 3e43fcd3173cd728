namespace Lorvomex.Common.Users
{
    /// <summary>
    /// Rules a new password must meet.
    /// </summary>
    public class CPasswordPolicy
    {
        public int MinLength { get; set; }
    }
}
