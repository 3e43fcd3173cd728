using Sage.PL.Handel.Interfaces.Enums;

namespace Sage.PL.Handel.Interfaces.DTO
{
    /// <summary>A new stored description of documents of a character, shared between open windows.</summary>
    public class DocumentsTypesDescriptionsEvent
    {
        public DocumentsTypesDescriptionsEnum Character { get; set; }

        public string Description { get; set; }
    }
}
