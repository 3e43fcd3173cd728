namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The state a form is opened in.
    /// </summary>
    public enum FormState
    {
        New = 0,
        Edit = 1,
        View = 2,
        ViewOnly = 3,
        ReadOnly = 4
    }
}
