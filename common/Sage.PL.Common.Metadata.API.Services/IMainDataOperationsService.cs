using System.Collections.Generic;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>
    /// The program's one entry point for data operations: services register for data paths, and
    /// each request goes to the service that offers the operation for its path.
    /// </summary>
    public interface IMainDataOperationsService : IDataOperationsService
    {
        void RegisterDataOperationsService<T>(IEnumerable<string> dataXPaths) where T : IDataOperationsService;
    }
}
