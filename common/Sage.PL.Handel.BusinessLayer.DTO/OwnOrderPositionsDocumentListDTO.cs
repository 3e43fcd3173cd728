namespace Sage.PL.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// A row of the own order positions list (view OwnOrdersPositionsDocumentsCardIndexView).
    /// </summary>
    public class OwnOrderPositionsDocumentListDTO
    {
        public int Id { get; set; }
        /// <summary>Id of the order the position belongs to.</summary>
        public int Super { get; set; }
    }
}
