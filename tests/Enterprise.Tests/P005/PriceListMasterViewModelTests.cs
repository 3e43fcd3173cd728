/*
 * Checks the price-list editor's Save when no validation has run first. Without a name, with a
 * name a stored list already has, or with a product row whose product id is 0, Save returns false,
 * reports the reason and never calls the repository's Save. Create wires the editor to faked
 * repositories, makes the given lists the stored ones and offers one product.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Repositories.Departments;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Users.Interfaces.Services;
using Xunit;

namespace Enterprise.Tests.P005
{
    public class PriceListMasterViewModelTests
    {
        /// <summary>
        /// Every Create call in a test uses this one fake, so its recorded calls cover all the
        /// editors built there.
        /// </summary>
        private readonly Fake<IPriceListRepository> priceLists = new Fake<IPriceListRepository>();

        private PriceListMasterViewModel Create(params PriceList[] stored)
        {
            // The stored lists are what the name check compares against; the faked Save returns 7
            // once validation lets a save through.
            priceLists.On("GetIQueryable", a => stored.AsQueryable()).On("Save", a => 7);
            var products = new Fake<IProductRepository>().On("GetProductsShortIQueryable",
                a => new[] { new ProductsShort { Id = 3, Shortcut = "T3", ItemType = "towar" } }.AsQueryable());
            return new PriceListMasterViewModel(priceLists.Object, new Fake<IProductPricingRepository>().Object,
                new Fake<ISellingPriceTypesRepository>().Object, products.Object, new Fake<IProductKindsRepository>().Object,
                new Fake<ICurrenciesRepository>().Object, new Fake<IContractorRepository>().Object,
                new Fake<IContractorKindRepository>().Object, new Fake<IDepartmentRepository>().Object, new Messages(),
                new Fake<ILoginService>().Object, new Fake<IPermissionsManager>().Object);
        }

        // Save is called as closing the window calls it ("Tak" to saving the changes), with no validation run before.
        [Fact]
        public void SaveRefusesAMissingNameANameInUseAndARowWithoutProduct()
        {
            var unnamed = Create();
            unnamed.Description = "opis";
            Assert.False(unnamed.Save());
            Assert.Contains("Nazwa cennika nie może być pusta", unnamed.Error);

            var taken = Create(new PriceList { Id = 1, Name = "Hurt" });
            taken.Name = "Hurt";
            taken.Description = "opis";
            Assert.False(taken.Save());
            Assert.Equal("Istnieje cennik o wskazanej nazwie.", taken["Name"]);

            var noProduct = Create();
            noProduct.Name = "Detal";
            noProduct.Description = "opis";
            // The row gets its parent but no product, so its product id stays at the default 0,
            // which the error message names.
            noProduct.ProductPrices.Add(new ProductPricesInfoViewModel { Parent = noProduct });
            Assert.False(noProduct.Save());
            Assert.Contains("Towar o identyfikatorze 0", noProduct.Error);

            // One check covers all three editors because they share the repository fake; only
            // after the empty row is removed may Save succeed.
            Assert.DoesNotContain(priceLists.Calls, c => c.Item1 == "Save");
            noProduct.ProductPrices.Clear();
            Assert.True(noProduct.Save());
        }
    }
}
