namespace Sage.PL.Handel.BusinessLayer.DTO
{
    /// <summary>An attachment offered for sending with a document, and whether it is chosen.</summary>
    public class AttachmentsListDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
