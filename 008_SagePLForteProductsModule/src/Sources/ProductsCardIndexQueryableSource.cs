/*
 * Serves the products card index from the dynamic ProductsCardIndexView source, and every query it
 * returns is limited to rows whose UserId equals the logged-in user's id. A filter on the
 * inventory code switches to a second dynamic class, named after the grid table with '2' appended.
 * OnFilterStringChanged sets that choice and the Query property reads it.
 */
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Linq;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ProductsCardIndexQueryableSource : CardIndexQueryableSource<ProductCardIndexDTO>
    {
        private readonly ILoginService loginService;
        private ProductCardIndexDTO dto = new ProductCardIndexDTO();
        IDynamicDbBase context2;

        public ProductsCardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ILoginService loginService, IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch) :
            base(dynamicDataRepository, columnDescriptionNavigator, cardIndexFeaturesSwitch, "ProductsCardIndexView",
                new Guid("2A9DEAAA-3A70-4EEE-AED7-DAB3F7ED614E"), new Guid("A084A74F-D016-46AC-842E-E5D6424E40F8"))
        {
            this.loginService = loginService;
        }

        /// <summary>
        /// The hidden UserId column is the field that the per-user condition in Query compares.
        /// </summary>
        protected override void PrepareColumnsDescriptions()
        {
            columnsDescriptions.Add(new App.Interfaces.DynamicDataAccess.ColumnDescriptionDTO()
            {
                FieldName = "UserId",
                FieldType = typeof(int),
                FieldTypeName = typeof(int).AssemblyQualifiedName,
                IsVisible = false,
                HeaderText = "Id użytkownika"
            });
        }

        public override IQueryable Query
        {
            get
            {
                return ExpressionUtils.AddCondition<UserInfo>(useQuery2 ? Query2 : base.Query,
                    u => u.UserId == loginService.CurrentUser.Id);
            }
        }

        private IQueryable Query2
        {
            get
            {
                // The second context is created once, on first use, and reused afterwards.
                // DataClassName is set before GetDynamicDb so that the '2' class is picked, for
                // example table name X gives X2.
                if (context2 == null)
                {
                    dynamicDataRepository.DataClassName = gridDescription.TableName + "2";
                    context2 = dynamicDataRepository.GetDynamicDb();
                }
                return context2.GetIQuerable();
            }
        }

        private bool useQuery2 = false;
        public override void OnFilterStringChanged()
        {
            base.OnFilterStringChanged();
            // True when the filter names InventoryCode other than as = 'Wszystkie' or Not
            // IsNullOrEmpty. For example, [InventoryCode] = 'M1' gives true, while a null filter
            // or [InventoryCode] = 'Wszystkie' gives false.
            var value = FilterString != null && FilterString.Contains(nameof(ProductCardIndexDTO.InventoryCode))
                && !FilterString.Contains($"[{nameof(ProductCardIndexDTO.InventoryCode)}] = 'Wszystkie'")
                && !FilterString.Contains($"Not IsNullOrEmpty([{nameof(ProductCardIndexDTO.InventoryCode)}])");
            // FireQueryChanged runs only when the choice flips, so repeated filter edits of the
            // same kind raise no new query change.
            if (useQuery2 != value)
            {
                useQuery2 = value;
                FireQueryChanged();
            }
        }
    }

    public class UserInfo
    {
        public int UserId { get; set; }
    }
}
