/*
 * Supplies rows of ChangeHistoryCardIndexDTO to the change history card index. The class only
 * hands the base CardIndexQueryableSource a view name and two Guids, and the base class does all
 * the querying.
 */
using System;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.DTO.CardIndex;
using Sage.PL.Handel.Interfaces.Providers;

namespace Sage.PL.Handel.Dal.Sources
{
    /// <summary>Rows of the change history card index, from the view HM.ChangeHistoryCardIndexView.</summary>
    public class ChangeHistoryCardIndexQueryableSource : CardIndexQueryableSource<ChangeHistoryCardIndexDTO>
    {
        /// <summary>
        /// The same Guid value goes into both Guid arguments. The three services are forwarded to
        /// the base unchanged.
        /// </summary>
        public ChangeHistoryCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "ChangeHistoryCardIndexView",
                new Guid("0C1E3F7A-5B2D-4E8C-9A61-2F3D4B5C6E70"), new Guid("0C1E3F7A-5B2D-4E8C-9A61-2F3D4B5C6E70"))
        {
        }
    }
}
