namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A product as saved by the product form opened from a document.</summary>
    public class DocumentProductInfoDBO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DefaultUoM { get; set; }
    }
}
