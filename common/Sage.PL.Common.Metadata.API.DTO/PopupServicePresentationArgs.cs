namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>Title and size of a popup window.</summary>
    public class PopupServicePresentationArgs
    {
        public string Title { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
