using System.Xml.Linq;

namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>
    /// Base of the trade program's data objects (product, price type, ...): a metadata DTO that,
    /// until bound to operation data, holds its own empty element named after its type.
    /// </summary>
    public abstract class BaseMetadataDObject : MetadataDTO
    {
        protected BaseMetadataDObject()
        {
            Attach(new XElement(GetType().Name));
        }
    }
}
