namespace Contacts.BusinessLayer.Common
{
    /// <summary>
    /// Values run 0, 1 and 2 by position; reordering changes stored numbers.
    /// </summary>
    public enum ChangeType { INSERT = 0, UPDATE, DELETE }

    /// <summary>
    /// Numbering starts at 1, so a zero value matches no kind.
    /// </summary>
    public enum ArticleType
    {
        /// <summary>
        /// Produkt
        /// </summary>
        Article = 1,
        /// <summary>
        /// Usługa
        /// </summary>
        Service = 2,
        /// <summary>
        /// Dopłata
        /// </summary>
        Complement = 3,
        /// <summary>
        /// Zestaw
        /// </summary>
        Set = 4,
        MarginService = 5
    }
}
