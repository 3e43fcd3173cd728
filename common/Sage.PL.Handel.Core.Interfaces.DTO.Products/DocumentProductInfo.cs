using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Core.Interfaces.DTO.Products
{
    /// <summary>
    /// What a document needs to know of a product before taking it: its kind and whether it is active.
    /// </summary>
    public class DocumentProductInfo
    {
        public int Id { get; set; }
        public ProductType ProductTypeExtId { get; set; }
        public bool IsActive { get; set; }
    }
}
