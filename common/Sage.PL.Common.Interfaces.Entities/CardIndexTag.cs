namespace Sage.PL.Common.Interfaces.Entities
{
    /// <summary>
    /// A tag as a card index offers it.
    /// </summary>
    public class CardIndexTag
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
    }
}
