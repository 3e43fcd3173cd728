namespace Sage.PL.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A work parameter (program setting) of the company.
    /// </summary>
    public class WorkParameter
    {
        public int Id { get; set; }
        public double NumericValue { get; set; }
    }
}
