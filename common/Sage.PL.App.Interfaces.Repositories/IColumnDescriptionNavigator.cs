using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.DynamicDataAccess;

namespace Sage.PL.App.Interfaces.Repositories
{
    /// <summary>
    /// Gives the column layout saved for a list, falling back to the list's default layout.
    /// </summary>
    public interface IColumnDescriptionNavigator
    {
        IList<ColumnDescriptionDTO> GetColumnsDescriptions(Guid cardIndexId, Guid defaultCardIndexId);
    }
}
