/*
 * Attaches DTOs to operation data held as an XDocument, and packs that data with the DTO's
 * messages into an operation result. Create stores the parsed document back into the arguments, so
 * GetResult then returns that document rather than the original text.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.Common.Metadata.ApplicationLayer.Server.Services
{
    /// <summary>Binds DTOs to operation data held as XML (an XDocument, or XML text turned into one).</summary>
    public class MetadataDTOFactory : IMetadataDTOFactory
    {
        public T Create<T>(ExecuteOperationArgs operationArgs, bool fromDataRoot) where T : MetadataDTO, new()
        {
            if (operationArgs.Data is string xml)
            {
                operationArgs.Data = XDocument.Parse(xml);
            }
            var document = (XDocument)operationArgs.Data;
            var dto = new T();
            // With fromDataRoot the DTO is attached to the document root; otherwise it is attached
            // to the element at the operation's data path.
            dto.Attach(fromDataRoot ? document.Root : document.XPathSelectElement(operationArgs.DataXPath));
            return dto;
        }

        public OperationResult GetResult(MetadataDTO dto, ExecuteOperationArgs operationArgs)
        {
            var result = new OperationResult(operationArgs, operationArgs.Data);
            result.Messages.AddRange(dto.Messages);
            return result;
        }
    }
}
