namespace Sage.PL.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// A row of the foreign order positions list (view ForeignOrdersPositionsDocumentsCardIndexView).
    /// </summary>
    public class ForeignOrderPositionsDocumentListDTO
    {
        public int Id { get; set; }
        /// <summary>Id of the order the position belongs to.</summary>
        public int Super { get; set; }
    }
}
