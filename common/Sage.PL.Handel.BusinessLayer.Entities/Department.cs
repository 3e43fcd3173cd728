namespace Sage.PL.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// A department of the company.
    /// </summary>
    public class Department
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Code { get; set; }
        public bool IsActive { get; set; }
    }
}
