namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Tells which document a data path belongs to.
    /// </summary>
    public interface IDocumentAllocator
    {
        /// <summary>The document's data name (e.g. "SaleDocument") of a data path.</summary>
        string GetDocumentDataName(string dataXPath);
    }
}
