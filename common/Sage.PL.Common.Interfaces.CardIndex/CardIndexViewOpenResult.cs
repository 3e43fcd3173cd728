namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Answer of a form-open handler: whether it opened the form.
    /// </summary>
    public struct CardIndexViewOpenResult
    {
        public CardIndexViewOpenResult(bool opened)
        {
            Opened = opened;
        }

        /// <summary>True when the handler opened the form.</summary>
        public bool Opened { get; }

        public static implicit operator CardIndexViewOpenResult(bool opened) => new CardIndexViewOpenResult(opened);

        public static implicit operator bool(CardIndexViewOpenResult result) => result.Opened;
    }
}
