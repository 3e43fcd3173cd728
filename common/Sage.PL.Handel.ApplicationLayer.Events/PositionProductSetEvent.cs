namespace Sage.PL.Handel.ApplicationLayer.Events
{
    /// <summary>Signal that a product was set on a document line.</summary>
    public class PositionProductSetEvent
    {
        public PositionProductSetEvent(object position)
        {
            Position = position;
        }

        public object Position { get; }
    }
}
