namespace Sage.PL.OrdersModule.Module.Sources
{
    using System;
    using App.Interfaces.DynamicDataAccess;
    using App.Interfaces.Repositories;
    using System.Linq;
    using Sage.PL.Common.SQL.DAL;
    using Users.Interfaces.Services;
    using Handel.Interfaces.DTO.Orders;
    using Handel.Interfaces.Providers;

    /// <summary>
    /// Class contains fields in which we keep data showed on card
    /// index view. Its objects are also used to fill DTO list with
    /// important data.  
    /// </summary>
    public class OwnOrdersCardIndexQueryableSource : CardIndexQueryableSource<OwnOrderCardIndexDTO>
    {
        private readonly ILoginService loginService;

        /// <summary>
        /// The view name and Guids must differ from the foreign-orders source so the two lists stay
        /// separate.
        /// </summary>
        public OwnOrdersCardIndexQueryableSource(
            IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ILoginService loginService,
            IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch)
            : base(
                  dynamicDataRepository,
                  columnDescriptionNavigator,
                  cardIndexFeaturesSwitch,
                  "OwnOrdersCardIndexView",
                  new Guid("AEF1DE1B-30D6-4ED7-A60F-BA921A7D6FB0"),
                  new Guid("762AA3DB-785B-4590-82F2-1844F043E431"),
                  null)
        {
            this.loginService = loginService;
        }

        /// <summary>
        /// Method adds data source specific columns to <see cref="CardIndexQueryableSource{CardIndexDTO}.columnsDescriptions"/>.
        /// </summary>
        protected override void PrepareColumnsDescriptions()
        {
            // Hidden int column that the UserId filter relies on. Removing or renaming it would
            // leave the condition in Query without its matching field.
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
            base.Query.AddCondition<DocTypeOwn>(u => u.UserId.Equals(this.loginService.CurrentUser.Id));
    }

    /// <summary>
    /// Document Type helper class.
    /// </summary>
    public class DocTypeOwn
    {
        /// <summary>
        /// UserId field.
        /// </summary>
        public int UserId { get; set; }
    }
}
