using System;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// An inventory document built field by field for the application's document engine: fields,
    /// nested sections, then Create (new) or Edit (existing).
    /// </summary>
    public interface IHmfInventoryDocumentGenerator : IDisposable
    {
        object GetField(string name);

        void SetField(string name, object value);

        void BeginSection(string name);

        void EndSection();

        /// <summary>Creates the document; returns its id, 0 on failure.</summary>
        int Create();

        void Edit();
    }
}
