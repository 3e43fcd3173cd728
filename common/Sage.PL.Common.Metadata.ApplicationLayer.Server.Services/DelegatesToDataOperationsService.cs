/*
 * Serves data operations from a dictionary that maps operation descriptors to delegates, held as
 * given, so later changes by its owner are seen. An operation is found by exact data path and
 * operation name. CanExecuteOperation reports only whether it exists; ExecuteOperation runs its
 * delegate or returns an error result naming the operation and path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>A data operations service whose operations are the given delegates, each always executable.</summary>
    public class DelegatesToDataOperationsService : IDataOperationsService
    {
        private readonly Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>> delegates;

        public DelegatesToDataOperationsService(Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>> delegates)
        {
            this.delegates = delegates;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, GetOperation(operationArgs.DataXPath, operationArgs.OperationName) != null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var operation = GetOperation(operationArgs.DataXPath, operationArgs.OperationName);
            if (operation == null)
            {
                return new OperationResult(operationArgs,
                    $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                    MessageSeverity.Error);
            }
            // The descriptor found among the keys indexes the dictionary back, and the delegate's
            // own result is returned as is.
            return delegates[operation](operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Paths compare as exact strings, so "/Product" and "Product" are different data.
            return delegates.Keys.Where(o => o.DataXPath == dataXPath).ToList();
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return delegates.Keys.FirstOrDefault(o => o.DataXPath == dataXPath && o.OperationName == operationName);
        }
    }
}
