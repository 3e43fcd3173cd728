/*
 * Supplies rows of KSeFDepartmentCardIndexDTO to the KSeF departments card index. The class only
 * configures the base CardIndexQueryableSource with a view name and two Guids, and the base does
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
    /// <summary>Rows of the KSeF departments card index, from the view HM.KSeFDepartmentsCardIndexView.</summary>
    public class KSeFDepartmentsCardIndexQueryableSource : CardIndexQueryableSource<KSeFDepartmentCardIndexDTO>
    {
        /// <summary>
        /// Both Guid arguments carry one and the same value. The repository, column navigator and
        /// features switch pass to the base unchanged.
        /// </summary>
        public KSeFDepartmentsCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "KSeFDepartmentsCardIndexView",
                new Guid("7D9B1C24-3E5F-4A68-8B0C-1D2E3F405162"), new Guid("7D9B1C24-3E5F-4A68-8B0C-1D2E3F405162"))
        {
        }
    }
}
