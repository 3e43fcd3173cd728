using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>What the inventory document screen hands to its printout beside the stored document: the lines in ordinal order.</summary>
    public class AdditionalDataForInventoryDocumentReport
    {
        public List<PositionDtoForReport> PositionsDtoForReport { get; } = new List<PositionDtoForReport>();

        public DocumentTypeEnum DocumentType { get; set; }
    }
}
