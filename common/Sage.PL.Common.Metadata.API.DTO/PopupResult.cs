using Sage.PL.Common.Interfaces;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>The button that closed a popup and the data it was closed with (XML).</summary>
    public class PopupResult
    {
        public MessageResult OperationResult { get; set; }

        public object ResultData { get; set; }
    }
}
