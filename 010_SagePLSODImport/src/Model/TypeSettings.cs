/*
 * Settings for one TypeSOD value: separate document types and series for PLN and currency
 * documents, plus default values for other purchase-document fields and the id of whoever modified
 * them.
 */
namespace Sage.PL.SODImport.Model
{
    public class TypeSettings
    {
        public string TypeSOD { get; set; }
        public string TypePLN { get; set; }
        public string SeriesPLN { get; set; }
        public string TypeCurrency { get; set; }
        public string SeriesCurrency { get; set; }
        public string AccountingScheme { get; set; }
        public string CashRegistryCode { get; set; }
        public int? PaymentFormId { get; set; }
        public string Department { get; set; }
        public string DocumentKind { get; set; }
        public string CategoryPath { get; set; }
        public char? MarkerChar { get; set; }
        public int? DefaultProductId { get; set; }
        public int ModifiedBy { get; set; }
        /// <summary>
        /// Every member is a string, a value type or a nullable value type, so the memberwise copy
        /// shares nothing mutable and editing the clone leaves the original unchanged.
        /// </summary>
        public TypeSettings Clone() => (TypeSettings)MemberwiseClone();
    }
}
