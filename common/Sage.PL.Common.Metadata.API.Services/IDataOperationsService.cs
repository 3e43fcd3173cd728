using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>A service that offers and runs operations on data under some data paths.</summary>
    public interface IDataOperationsService
    {
        OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs);

        OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs);

        IList<DataOperation> GetOperations(string dataXPath);

        DataOperation GetOperation(string dataXPath, string operationName);
    }
}
