using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Common.Metadata.API.Services
{
    /// <summary>Binds typed DTOs to the data of an operation and turns them back into its result.</summary>
    public interface IMetadataDTOFactory
    {
        /// <summary>A DTO over the operation data: its root element, or with fromDataRoot false the element at the operation's path.</summary>
        T Create<T>(ExecuteOperationArgs operationArgs, bool fromDataRoot) where T : MetadataDTO, new();

        /// <summary>The operation's result: its (changed) data and the messages added to the DTO.</summary>
        OperationResult GetResult(MetadataDTO dto, ExecuteOperationArgs operationArgs);
    }
}
