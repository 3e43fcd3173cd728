namespace Sage.PL.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// An accounting (posting) scheme of documents.
    /// </summary>
    public class AccountingScheme
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
