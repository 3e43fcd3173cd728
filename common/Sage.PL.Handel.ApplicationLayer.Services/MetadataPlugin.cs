using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Handel.Interfaces.Services;

namespace Sage.PL.Handel.ApplicationLayer.Services
{
    /// <summary>
    /// Runs a document hook (before or after issue) through the data-operation service registered
    /// for the document's data path; when no service offers the hook the result is null, which the
    /// caller takes as "nothing to do".
    /// </summary>
    public class MetadataPlugin : IMetadataPlugin
    {
        private readonly IMainDataOperationsService mainDataOperationsService;

        public MetadataPlugin(IMainDataOperationsService mainDataOperationsService)
        {
            this.mainDataOperationsService = mainDataOperationsService;
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            if (mainDataOperationsService.GetOperation(operationArgs.DataXPath, operationArgs.OperationName) == null)
                return null;
            return mainDataOperationsService.ExecuteOperation(operationArgs);
        }
    }
}
