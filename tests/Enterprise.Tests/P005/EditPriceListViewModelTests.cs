/*
 * Checks that the price-list editor, loaded for product 5 through faked repositories, recalculates
 * a selling price linked to the base price when only its markup changes. It also checks that the
 * recalculated price and margin are what the editor passes to the pricing repository on save.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Xunit;

namespace Enterprise.Tests.P005
{
    public class EditPriceListViewModelTests
    {
        [Fact]
        public void AMarkupTypedOnALinkedPriceRecalculatesTheSavedPrice()
        {
            var basePrice = new BasePrice { ProductId = 5, Value = 100m, Currency = "" };
            // The starting value fits the other fields: base 100 raised by the 20% markup gives
            // 120, then 23% VAT on this gross price type gives 147.60.
            var sellingPrice = new SellingPrice { ProductId = 5, Type = new SellingPriceType { Id = 1, IsGross = true }, BasePrice = basePrice,
                VatRate = 23m, IsConnectedWithBasePrice = true, MarkUp = 20m, Value = 147.60m };
            var pricing = new Fake<IProductPricingRepository>().On("GetProductPricingInfos",
                a => new List<ProductPricingInfo> { new ProductPricingInfo { ProductId = 5, BasePrice = basePrice, SellingPrices = { sellingPrice } } });
            var viewModel = new EditPriceListViewModel(pricing.Object, new Fake<ISellingPriceTypesRepository>().Object,
                new Fake<IProductRepository>().Object, new Fake<ILayoutSettingsService>().Object);
            viewModel.SetIds(new List<int> { 5 });

            // Only the markup is changed, on the same object the fake repository returns; the old
            // Value of 147.60 is left for Save to replace.
            sellingPrice.MarkUp = 30m;
            viewModel.Save();

            // Single fails unless SaveSellingPrice was called exactly once; Item2 holds that
            // call's arguments, and the first is the saved price.
            var saved = (SellingPrice)pricing.Calls.Single(c => c.Item1 == "SaveSellingPrice").Item2[0];
            // With the new markup, 100 × 1.30 × 1.23 = 159.90, and the margin is the markup over
            // the marked-up price, 30 / 130 = 23.08%.
            Assert.Equal(159.90m, saved.Value);
            Assert.Equal(23.08m, saved.Margin);
        }
    }
}
