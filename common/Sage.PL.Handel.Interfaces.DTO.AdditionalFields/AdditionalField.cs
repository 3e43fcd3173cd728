using System;

namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>Definition of an additional field (dimension) of a classification.</summary>
    public class AdditionalField
    {
        public int Id { get; set; }
        public Guid ClasificationGuid { get; set; }
        /// <summary>Symbol the field's values are keyed by.</summary>
        public string DimensionSymbol { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }

        /// <summary>The caption of the field (its grid column header).</summary>
        public string Label { get; set; }
    }
}
