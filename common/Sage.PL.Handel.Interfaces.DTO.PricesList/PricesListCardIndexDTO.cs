namespace Sage.PL.Handel.Interfaces.DTO.PricesList
{
    /// <summary>
    /// A row of the price lists card index (view PricesListCardIndexView).
    /// </summary>
    public class PricesListCardIndexDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
