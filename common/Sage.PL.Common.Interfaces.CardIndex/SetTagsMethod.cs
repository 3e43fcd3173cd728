namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// How a card index assigns a tag to several records: one record at a time, or all at once.
    /// </summary>
    public enum SetTagsMethod
    {
        ForEach,
        All
    }
}
