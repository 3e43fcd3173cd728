using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// A unit of measure of a product, with its multiplier to the record unit.
    /// </summary>
    public class UnitOfMeasure : BaseMetadataDObject
    {
        public DTOField<int> Id => Field<int>("Id");
        /// <summary>Shortcut of the unit, e.g. "szt".</summary>
        public DTOField<string> Unit => Field<string>("Unit");
        public DTOField<string> Name => Field<string>("Name");
        public DTOField<double> Multiplier => Field<double>("Multiplier");
        public DTOField<string> UnitId => Field<string>("UnitId");
        public DTOField<bool> IsDefault => Field<bool>("IsDefault");
    }
}
