/*
 * Binds the generic card-index queryable source to foreign-order position rows. The constructor
 * forwards the data repository, column navigator and feature switch to the base class, together
 * with a fixed view name and two fixed identifiers, so the base class does all the querying with
 * these settings.
 */
using System;

using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Handel.BusinessLayer.DTO;
using Sage.PL.Users.Interfaces.Services;
using Sage.PL.Handel.Interfaces.Providers;


namespace Sage.PL.Orders.Module.Sources.ForeignOrders
{
    public class ForeignOrdersPostionsCardIndexListQueryableSource : CardIndexQueryableSource<ForeignOrderPositionsDocumentListDTO>
    {
        #region props

        private readonly ILoginService loginService;

        #endregion

        #region ctor        

        /// <summary>
        /// The view name and both GUIDs are constants, so every instance is configured identically;
        /// editing them changes what the base receives as its view, cardIndexID and
        /// defaultCardIndexID.
        /// </summary>
        public ForeignOrdersPostionsCardIndexListQueryableSource(IDynamicDataRepository dynamicDataRepository, IColumnDescriptionNavigator columnDescriptionNavigator, ILoginService loginService,
                                                            IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch,
                    cardIndexViewName: "ForeignOrdersPositionsDocumentsCardIndexView",
                    cardIndexID: new Guid("C1BAABCA-B0BB-4CB9-BB94-22EE5BB128BC"),                   // ID listy
                    defaultCardIndexID: new Guid("5372517A-209B-4692-A7AD-4B40E57D8B2C"))
        {
            // Kept as passed in, with no null check.
            this.loginService = loginService;
        }

        #endregion
    }
}
