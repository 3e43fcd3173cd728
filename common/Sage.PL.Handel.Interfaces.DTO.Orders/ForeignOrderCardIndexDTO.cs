namespace Sage.PL.Handel.Interfaces.DTO.Orders
{
    /// <summary>
    /// A row of the foreign (received) orders card index (view ForeignOrdersCardIndexView).
    /// </summary>
    public class ForeignOrderCardIndexDTO
    {
        public int Id { get; set; }
        public string Number { get; set; }
    }
}
