using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.Handel.Interfaces.Metadata.DTO
{
    /// <summary>
    /// A product in the data of the product form ("/Product").
    /// </summary>
    public class Product : BaseMetadataDObject
    {
        public DTOField<int> Id => Field<int>("Id");
        public DTOField<string> Shortcut => Field<string>("Shortcut");
        public DTOField<string> Name => Field<string>("Name");
        /// <summary>0 article, 1 service, 2 set, 3 kit, 4 margin service.</summary>
        public DTOField<int> Type => Field<int>("Type");
        /// <summary>Shortcut of the marker element.</summary>
        public DTOField<string> Marker => Field<string>("Marker");
        public DTOField<int> Kind => Field<int>("Kind");
        public DTOField<int> Catalog => Field<int>("Catalog");
        /// <summary>Id of the VAT rate.</summary>
        public DTOField<int> ValueVAT => Field<int>("ValueVAT");
        public DTOField<double> BasePriceNetto => Field<double>("BasePriceNetto");
        public DTOField<string> BasePriceCurrency => Field<string>("BasePriceCurrency");
        public DTOField<double> BuyPrice => Field<double>("BuyPrice");
        public DTOField<double> BuyPriceNotInPLN => Field<double>("BuyPriceNotInPLN");
        public DTOField<string> BuyCurrency => Field<string>("BuyCurrency");
        public DTOField<string> GroupJPK => Field<string>("GroupJPK");
        public DTOField<string> CodePKWIU => Field<string>("CodePKWIU");
        public DTOField<string> CodeCN => Field<string>("CodeCN");
        public DTOField<bool> SplitPayment => Field<bool>("SplitPayment");
        public DTOField<bool> VAT50 => Field<bool>("VAT50");
        public DTOField<bool> ReverseCharge => Field<bool>("ReverseCharge");
        /// <summary>Id of the agricultural promotion fund element; 0 for none.</summary>
        public DTOField<int> AgriculturalPromotionFund => Field<int>("AgriculturalPromotionFund");
        /// <summary>Shortcut of the record unit of measure.</summary>
        public DTOField<string> CustomMeasureUnit => Field<string>("CustomMeasureUnit");
        public DTOField<string> TypeMeasureUnit => Field<string>("TypeMeasureUnit");
        public DTOCollection PriceTypes => Collection("PriceTypes", "PriceType");
        public DTOCollection BarCodes => Collection("BarCodes", "BarCode");
        public DTOCollection UnitsOfMeasure => Collection("UnitsOfMeasure", "UnitOfMeasure");
    }
}
