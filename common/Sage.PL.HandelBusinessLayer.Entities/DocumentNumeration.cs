namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A numbering series of a document type.
    /// </summary>
    public class DocumentNumeration
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }

        /// <summary>Numbering template; #W in it stands for the warehouse.</summary>
        public string Template { get; set; }
    }
}
