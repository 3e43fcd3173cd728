using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Source of a server-mode lookup or grid, resolved from the container by its type name.
    /// </summary>
    public interface IServerModeQueryableSource
    {
        /// <summary>Parameters of the source (e.g. "InventoryId"), set by the control that shows it.</summary>
        IDictionary<string, object> FilterParameters { get; }

        /// <summary>The rows.</summary>
        IQueryable GetQueryable();
    }
}
