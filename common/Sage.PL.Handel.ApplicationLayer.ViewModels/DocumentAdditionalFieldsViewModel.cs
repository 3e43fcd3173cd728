/*
 * Holds a document's additional field values as a name-to-value map for the screen. Loading copies
 * the DTO's map and collecting copies it back, so edits reach the DTO only when collected.
 */
using System.Collections.Generic;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The values of a document's additional fields: loaded from and collected into the DTO.</summary>
    public class DocumentAdditionalFieldsViewModel<T> : DocumentPartViewModel<T>, IDocumentAdditionalFieldsViewModel<T> where T : IAdditionalFieldsDTO
    {
        private IDictionary<string, object> values = new Dictionary<string, object>();

        public IDictionary<string, object> Values => values;

        protected override void OnLoadData(T dto)
        {
            base.OnLoadData(dto);
            // A null map in the DTO loads as empty, and the copy keeps edits made on the screen
            // out of the DTO.
            values = new Dictionary<string, object>(dto.AdditionalFieldsValues ?? new Dictionary<string, object>());
            OnPropertyChanged(nameof(Values));
        }

        protected override void OnCollectData(T dto)
        {
            base.OnCollectData(dto);
            // A new dictionary is written, so the DTO and this part no longer share one map after
            // collecting.
            dto.AdditionalFieldsValues = new Dictionary<string, object>(values);
        }
    }
}
