namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Where the caller would like a form to open.
    /// </summary>
    public enum PreferredViewVisibility
    {
        Default = 0,
        PreferTab = 1,
        PreferModal = 2
    }
}
