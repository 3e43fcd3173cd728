using System;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// A bar code of a product.
    /// </summary>
    public class BarCode : BaseMetadataDObject
    {
        public DTOField<int> Id => Field<int>("Id");
        public DTOField<string> BarCodeValue => Field<string>("BarCodeValue");
        /// <summary>Unit of measure the code is of; empty for the record unit.</summary>
        public DTOField<Guid> UnitTypeGuid => Field<Guid>("UnitTypeGuid");
    }
}
