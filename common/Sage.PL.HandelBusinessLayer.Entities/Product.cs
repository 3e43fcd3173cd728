namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A product of the company's product card index; its kinds (article, service, sets) derive from it.
    /// </summary>
    public abstract class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Shortcut { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Id of the product's kind (group).</summary>
        public int? KindId { get; set; }
        /// <summary>Whether split payment applies to the product.</summary>
        public bool Mpp { get; set; }
        /// <summary>JPK_V7 marker of the product.</summary>
        public string JPK_V7 { get; set; }
    }
}
