using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Data operations of contractors rows dropped (drag and drop) on the "Contractor" data. It offers no
    /// operation of its own yet, so every operation on the data is left to the other services
    /// registered for it.
    /// </summary>
    public class ContractorsDropOperationsService : IDataOperationsService
    {
        /// <summary>The data this service is registered for.</summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("Contractor") };

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs) => null;

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs) => null;

        public IList<DataOperation> GetOperations(string dataXPath) => new List<DataOperation>();

        public DataOperation GetOperation(string dataXPath, string operationName) => null;
    }
}
