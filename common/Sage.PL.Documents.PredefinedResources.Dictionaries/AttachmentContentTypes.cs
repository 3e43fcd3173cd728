using System;

namespace Sage.PL.Documents.PredefinedResources.Dictionaries
{
    /// <summary>The predefined attachment content types.</summary>
    public static class AttachmentContentTypes
    {
        public static class Elements
        {
            /// <summary>The attachment is the document's visualisation (its image or PDF).</summary>
            public static readonly AttachmentContentType DocumentVisualisation = new AttachmentContentType(new Guid("5d0c8f52-3a8e-4d6a-9a43-1f2b7c9e0d11"));
        }
    }
}
