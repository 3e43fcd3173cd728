namespace Sage.PL.OrdersModule.Module.Sources
{
    using System;
    using System.Linq;
    using App.Interfaces.DynamicDataAccess;
    using App.Interfaces.Repositories;
    using Handel.Interfaces.DTO.Orders;
    using Handel.Interfaces.Providers;
    using Sage.PL.Common.SQL.DAL;
    using Users.Interfaces.Services;

    /// <summary>
    /// Class contains fields in which we keep data showed on card
    /// index view. Its objects are also used to fill DTO list with
    /// important data.  
    /// </summary>
    public class ForeignOrdersCardIndexQueryableSource : CardIndexQueryableSource<ForeignOrderCardIndexDTO>
    {
        /// <summary>
        /// Read on every evaluation of Query, so the filter always uses whoever is signed in at
        /// that moment rather than the user at construction time.
        /// </summary>
        private readonly ILoginService loginService;

        /// <summary>
        /// The view name and the two Guids identify this list to the base class. They differ from
        /// the own-orders source, so keep them unique per list.
        /// </summary>
        public ForeignOrdersCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ILoginService loginService,
            IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(
                  dynamicDataRepository,
                  columnDescriptionNavigator,
                  cardIndexFeaturesSwitch,
                  "ForeignOrdersCardIndexView",
                  new Guid("5359CADE-FBC1-4F7F-A6C1-D373AA6FD631"),
                  new Guid("B0086A7A-33C0-4149-AEEC-446FBBA2277D"),
                  null)
        {
            this.loginService = loginService;
        }

        /// <summary>
        /// Method adds data source specific columns to <see cref="CardIndexQueryableSource{CardIndexDTO}.columnsDescriptions"/>.
        /// </summary>
        protected override void PrepareColumnsDescriptions()
        {
            // The UserId column is hidden but must stay registered, because the Query filter
            // compares against this field by name. Its type is int so it matches the int Id of the
            // current user.
            columnsDescriptions.Add(new ColumnDescriptionDTO
            {
                FieldName = "UserId",
                FieldType = typeof(int),
                FieldTypeName = typeof(int).AssemblyQualifiedName,
                IsVisible = false,
                HeaderText = "Id użytkownika"
            });
        }

        /// <summary>
        /// Gets new queried data.Property must be overridden, because we are always adding
        /// conditions in SQL, to modify source query. 
        /// </summary>
        public override IQueryable Query => 
            base.Query.AddCondition<DocType>(u => u.UserId.Equals(loginService.CurrentUser.Id));
    }

    /// <summary>
    /// Document Type helper class.
    /// </summary>
    public class DocType
    {
        /// <summary>
        /// UserId field.
        /// </summary>
        public int UserId { get; set; }
    }
}
