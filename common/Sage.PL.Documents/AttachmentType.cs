namespace Sage.PL.Documents
{
    /// <summary>Kind of a document attachment.</summary>
    public enum AttachmentType
    {
        File = 0,
        PDF = 1,
        XML = 2,
        Link = 3
    }
}
