using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// A selling price of a product: its price type (letter A to T) and how it is reckoned.
    /// </summary>
    public class PriceType : BaseMetadataDObject
    {
        /// <summary>Id of the selling price type.</summary>
        public DTOField<int> PriceTypeId => Field<int>("PriceTypeId");
        /// <summary>Letter of the price type, "A" to "T".</summary>
        public DTOField<string> Type => Field<string>("Type");
        public DTOField<string> Name => Field<string>("Name");
        /// <summary>Whether the price is recalculated from the base price.</summary>
        public DTOField<bool> IsActive => Field<bool>("IsActive");
        public DTOField<double> Margin => Field<double>("Margin");
        public DTOField<double> Overhead => Field<double>("Overhead");
        public DTOField<double> SalePrice => Field<double>("SalePrice");
        public DTOField<string> Currency => Field<string>("Currency");
        /// <summary>"netto" or "brutto".</summary>
        public DTOField<string> Brutto => Field<string>("Brutto");
    }
}
