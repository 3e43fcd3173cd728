namespace Sage.PL.Common.Business.Interfaces.HtmlPreview.Enums
{
    /// <summary>
    /// Where the images of a preview come from: the record's stored attachments (BuildIn) or
    /// base64 values already in the record's data (External).
    /// </summary>
    public enum AttachmentKind
    {
        BuildIn,
        External
    }
}
