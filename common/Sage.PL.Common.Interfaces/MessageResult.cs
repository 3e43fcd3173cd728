namespace Sage.PL.Common.Interfaces
{
    /// <summary>The button the user chose in a message box.</summary>
    public enum MessageResult
    {
        None,
        Ok,
        OK = Ok,
        Cancel,
        Yes,
        No
    }
}
