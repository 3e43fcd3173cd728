namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// How a card index is shown: the old (classic) list of the native application, the new one,
    /// or both.
    /// </summary>
    public enum CardIndexViewVisibility
    {
        Visible = 0,
        Hidden = 1,
        Classic = 2,
        Modal = 3,
        OnlyOld = 4,
        OnlyNew = 5
    }
}
