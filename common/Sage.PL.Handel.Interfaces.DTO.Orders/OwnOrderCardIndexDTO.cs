namespace Sage.PL.Handel.Interfaces.DTO.Orders
{
    /// <summary>
    /// A row of the own orders card index (view OwnOrdersCardIndexView).
    /// </summary>
    public class OwnOrderCardIndexDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
    }
}
