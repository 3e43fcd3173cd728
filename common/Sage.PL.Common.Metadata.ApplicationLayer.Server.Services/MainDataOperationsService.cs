/*
 * Routes data operation requests to services registered per data path. Registration records only
 * types, per path, in order and without duplicates. Each type is resolved from the Unity container
 * the first time a lookup reaches it, and that instance is then reused for every path. A request
 * asks the path's services in order for the operation and goes to the first that has one; when
 * none has it, an error result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Unity;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>
    /// The program's data operations entry point. Services register for data paths; each is
    /// resolved from the container on first use. A request goes to the first service registered
    /// for its path that offers the operation.
    /// </summary>
    public class MainDataOperationsService : IMainDataOperationsService
    {
        private readonly IUnityContainer container;
        /// <summary>
        /// Maps each data path to its service types in registration order; locked on itself.
        /// </summary>
        private readonly Dictionary<string, List<Type>> registrations = new Dictionary<string, List<Type>>();
        /// <summary>
        /// One resolved instance per type, shared by every path the type is registered for; locked
        /// on itself.
        /// </summary>
        private readonly Dictionary<Type, IDataOperationsService> instances = new Dictionary<Type, IDataOperationsService>();

        public MainDataOperationsService(IUnityContainer container)
        {
            this.container = container;
        }

        public void RegisterDataOperationsService<T>(IEnumerable<string> dataXPaths) where T : IDataOperationsService
        {
            lock (registrations)
            {
                foreach (var dataXPath in dataXPaths)
                {
                    if (!registrations.TryGetValue(dataXPath, out var types))
                    {
                        registrations[dataXPath] = types = new List<Type>();
                    }
                    // Registering the same type twice for a path keeps its first position.
                    if (!types.Contains(typeof(T)))
                    {
                        types.Add(typeof(T));
                    }
                }
            }
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var service = FindService(operationArgs.DataXPath, operationArgs.OperationName);
            return service != null ? service.CanExecuteOperation(operationArgs) : NotImplemented(operationArgs);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var service = FindService(operationArgs.DataXPath, operationArgs.OperationName);
            return service != null ? service.ExecuteOperation(operationArgs) : NotImplemented(operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Operations of all the path's services are joined in registration order; a service
            // returning null adds none.
            return GetServices(dataXPath).SelectMany(s => s.GetOperations(dataXPath) ?? new List<DataOperation>()).ToList();
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetServices(dataXPath).Select(s => s.GetOperation(dataXPath, operationName)).FirstOrDefault(o => o != null);
        }

        private IDataOperationsService FindService(string dataXPath, string operationName)
        {
            // With services A then B on "/Product", where only B offers "Save", A is asked first
            // and B is returned; types after a match are not resolved, since the sequence is lazy.
            return GetServices(dataXPath).FirstOrDefault(s => s.GetOperation(dataXPath, operationName) != null);
        }

        private IEnumerable<IDataOperationsService> GetServices(string dataXPath)
        {
            List<Type> types;
            lock (registrations)
            {
                if (dataXPath == null || !registrations.TryGetValue(dataXPath, out types))
                {
                    return Enumerable.Empty<IDataOperationsService>();
                }
                // The types are copied under the lock and resolved after it is released, so
                // registrations may change while services are being built.
                types = types.ToList();
            }
            return types.Select(GetInstance);
        }

        private IDataOperationsService GetInstance(Type type)
        {
            lock (instances)
            {
                if (!instances.TryGetValue(type, out var service))
                {
                    instances[type] = service = (IDataOperationsService)container.Resolve(type);
                }
                return service;
            }
        }

        private static OperationResult NotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }
    }
}
