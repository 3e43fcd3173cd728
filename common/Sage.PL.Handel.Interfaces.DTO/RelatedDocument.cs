namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>A document related to another one.</summary>
    public class RelatedDocument
    {
        public int DocumentId { get; set; }

        /// <summary>Table of the related document.</summary>
        public int TableId { get; set; }

        public string DocumentNumber { get; set; }
    }
}
