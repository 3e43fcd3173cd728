namespace Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories
{
    /// <summary>The preview definitions and the files they use (XSLT, images, stylesheets).</summary>
    public interface IHtmlPreviewDefinitionRepository
    {
        /// <summary>The definition for the data name, or null when there is none.</summary>
        HtmlPreviewDefinition GetDefinition(string dataName);

        string GetFilePath(string fileName);

        byte[] GetFile(string fileName);
    }
}
