namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A unit of measure (e.g. "szt", "kg").
    /// </summary>
    public class UnitOfMeasure
    {
        public int Id { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }
    }
}
