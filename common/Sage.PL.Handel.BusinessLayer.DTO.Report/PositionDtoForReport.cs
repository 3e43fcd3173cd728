/*
 * Carries one document line for a printout; the class has no logic of its own.
 */
namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>A document line as printed.</summary>
    public class PositionDtoForReport
    {
        /// <summary>
        /// The id is nullable, so a line can be printed without a stored id.
        /// </summary>
        public int? Id { get; set; }
        public int OrdinalNumber { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string UnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal ValueNet { get; set; }
    }
}
