namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// A kind of records shown in a card index, named on its card.
    /// </summary>
    public interface ICartIndexKind
    {
        int Id { get; set; }
        string CardName { get; set; }
    }
}
