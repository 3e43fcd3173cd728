using System;
using System.Collections.Generic;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;

namespace Sage.PL.App.ApplicationLayer.Repository
{
    /// <summary>
    /// The extra columns of a list's layout. No list here has columns beyond those of its row
    /// type (and those the list adds itself), so the list is empty.
    /// </summary>
    public class ColumnDescriptionNavigator : IColumnDescriptionNavigator
    {
        public IList<ColumnDescriptionDTO> GetColumnsDescriptions(Guid cardIndexId, Guid defaultCardIndexId)
        {
            return new List<ColumnDescriptionDTO>();
        }
    }
}
