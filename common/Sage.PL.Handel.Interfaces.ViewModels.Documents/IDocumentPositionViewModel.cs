namespace Sage.PL.Handel.Interfaces.ViewModels.Documents
{
    /// <summary>A line of a document screen.</summary>
    public interface IDocumentPositionViewModel
    {
        int OrdinalNumber { get; set; }

        /// <summary>Values of the line's additional fields by dimension symbol (an ExpandoObject).</summary>
        dynamic DynamicFields { get; set; }
    }
}
