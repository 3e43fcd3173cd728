/*
 * Sets up a dynamic card index source for prices lists. It passes the repository, the column
 * navigator and the features switch to the base class, together with the PricesListCardIndexView
 * name and two identical GUIDs, and adds no query logic of its own.
 */
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.DTO.PricesList;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Users.Interfaces.Services;
using System;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class PricesListCardIndexQueryableSource : CardIndexQueryableSource<PricesListCardIndexDTO>
    {
        private readonly ILoginService loginService;

        public PricesListCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ILoginService loginService, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch) : 
            base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "PricesListCardIndexView",
                new Guid("E86E6DA7-552D-412B-B5E8-56C34139DC0A"), new Guid("E86E6DA7-552D-412B-B5E8-56C34139DC0A"))
        {
            this.loginService = loginService;
        }
    }
}
