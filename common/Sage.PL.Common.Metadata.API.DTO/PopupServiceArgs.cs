using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// What a metadata popup edits: the data metadata, the UI metadata, the initial data (XML),
    /// the service that runs its operations (such as "Validation") and its buttons.
    /// </summary>
    public class PopupServiceArgs
    {
        public string DataMetadata { get; set; }

        public string UiMetadata { get; set; }

        public string InitialData { get; set; }

        public IDataOperationsService DataOperationsService { get; set; }

        public PossibleResults PossibleButtons { get; set; }
    }
}
