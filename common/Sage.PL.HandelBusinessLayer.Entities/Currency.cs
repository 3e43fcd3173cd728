namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A currency of the company's currency list.
    /// </summary>
    public class Currency
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
