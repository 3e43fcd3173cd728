using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Handel.Interfaces.Services
{
    /// <summary>
    /// A plug-in that handles document operations (hooks before and after issue); the program asks
    /// the container for one and does nothing when none is registered.
    /// </summary>
    public interface IMetadataPlugin
    {
        OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs);
    }
}
