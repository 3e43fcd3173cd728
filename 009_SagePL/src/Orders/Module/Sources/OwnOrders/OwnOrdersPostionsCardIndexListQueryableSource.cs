/*
 * Configures the same base card-index source for own-order position rows, exactly like the
 * foreign-order source but with its own DTO type, view name and identifier pair. The base class
 * does all the querying with the arguments forwarded here.
 */
using System;

using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Handel.BusinessLayer.DTO;
using Sage.PL.Users.Interfaces.Services;
using Sage.PL.Handel.Interfaces.Providers;


namespace Sage.PL.Orders.Module.Sources.OwnOrders
{
    public class OwnOrdersPostionsCardIndexListQueryableSource : CardIndexQueryableSource<OwnOrderPositionsDocumentListDTO>
    {
        #region props

        private readonly ILoginService loginService;

        #endregion

        #region ctor        

        /// <summary>
        /// Every instance gets the same constant view name and GUIDs; they must stay distinct from
        /// the foreign-order pair so the two lists keep separate identifiers.
        /// </summary>
        public OwnOrdersPostionsCardIndexListQueryableSource(IDynamicDataRepository dynamicDataRepository, IColumnDescriptionNavigator columnDescriptionNavigator, ILoginService loginService,
                                                            IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch,
                    cardIndexViewName: "OwnOrdersPositionsDocumentsCardIndexView",
                    cardIndexID: new Guid("8727349E-4B59-4EE4-931F-5569F6291B45"),                   // ID listy
                    defaultCardIndexID: new Guid("5A219410-FE21-4BA0-A44E-B75603DD8ACF"))
        {
            // Stored exactly as supplied; a null argument is not rejected here.
            this.loginService = loginService;
        }

        #endregion
    }
}
