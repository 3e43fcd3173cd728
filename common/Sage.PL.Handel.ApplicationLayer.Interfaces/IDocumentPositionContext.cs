using System;

namespace Sage.PL.Handel.ApplicationLayer.Interfaces
{
    /// <summary>A document line as seen by the services working on lines.</summary>
    public interface IDocumentPositionContext
    {
        int? PositionId { get; }

        Guid PositionGuid { get; }

        int? ProductId { get; }
    }
}
