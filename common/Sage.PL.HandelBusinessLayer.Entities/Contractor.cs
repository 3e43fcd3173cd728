namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A contractor as the document calculation sees it.
    /// </summary>
    public class Contractor
    {
        public int Id { get; set; }
        /// <summary>Id of the contractor's kind (group).</summary>
        public int ContractorKindId { get; set; }
        /// <summary>Whether the contractor is an active VAT payer.</summary>
        public bool VATPayerActive { get; set; }

        public string Code { get; set; }
        public string Note { get; set; }
    }
}
