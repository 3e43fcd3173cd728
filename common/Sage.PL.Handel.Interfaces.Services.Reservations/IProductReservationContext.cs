using System;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Services.Reservations
{
    /// <summary>A document line as the reservation mechanism sees it.</summary>
    public interface IProductReservationContext
    {
        int? DocumentId { get; }
        Guid DocumentGuid { get; }
        string DocumentNumber { get; }
        DateTime? DocumentIssueDate { get; }
        DocumentBaseTypeEnum DocumentCategory { get; }
        int? PositionId { get; }
        Guid PositionGuid { get; }
        int? ProductId { get; }
        int? InventoryId { get; }
        int? DepartmentId { get; }
        int? ContractorId { get; }
        int? ReservationCartId { get; }
        decimal EvidenceQuantity { get; }
        string ReservationUnits { get; }

        /// <summary>A quantity in record units expressed in the line's unit.</summary>
        decimal ReservationQuantity(decimal reserved);
    }
}
