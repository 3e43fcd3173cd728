/*
 * Checks how PreparePurchaseDocument turns a SOD invoice into a purchase document: VAT rows into
 * positions, currency and SOD type into a type code and rates, and header fields and postings into
 * the document's fields and records. Each test starts its own SodStandIn, points the settings at
 * it and builds the service with empty contractor and product repositories and an SODApiService on
 * the same settings, so VAT rates are read from that server. Dispose stops the server after each
 * test, and the shared SOD collection keeps these tests from running in parallel with the other
 * classes that start one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;
using Sage.PL.SODImport.Services;
using Xunit;

namespace Enterprise.Tests.P010
{
    /// <summary>Preparing (reconciling) a SOD invoice into a purchase document; VAT rates come from the stand-in.</summary>
    [Collection("SOD")]
    public class PurchaseDocumentServiceTests : IDisposable
    {
        private readonly SodStandIn _sod = new SodStandIn();
        private readonly TestSettingsService _settings = new TestSettingsService();

        public void Dispose() => _sod.Dispose();

        private PurchaseDocument Prepare(SODVatNoteDetailDTO invoice)
        {
            // The settings are taken from this instance's server, whose port is picked when it
            // starts.
            _settings.Settings = _sod.Settings();
            var service = new PurchaseDocumentService(new NoContractors(), new NoProducts(), null, null,
                _settings, new TestFactoryService(), new SODApiService(_settings));
            return service.PreparePurchaseDocument(invoice);
        }

        /// <summary>
        /// vatval may be null, to build a row without a rate value.
        /// </summary>
        private static SODFkVatDecompositionListDTO Row(int vatId, decimal? vatval, decimal netto, decimal vat) =>
            new SODFkVatDecompositionListDTO { vat_id = vatId, vatval = vatval, netto_ = netto, vat__p = vat };

        [Fact]
        public void VatRows_BecomePositionsWithTheirRates()
        {
            // Five rows map to five positions in the same order: id 1 with 23 is expected as
            // Normal at 0.23, ids 4, 3 and 2 as Zero, ZeroPromotion and Exempt (marked NP), and id
            // 99 with no rate at all.
            var document = Prepare(new SODVatNoteDetailDTO
            {
                jpk_procedures = new List<SODJpkProceduresDTO>(),
                fk_vat_decomposition_list = new List<SODFkVatDecompositionListDTO>
                {
                    Row(1, 23, 100.00m, 23.00m), Row(4, 0, 50m, 0), Row(3, null, 30m, 0), Row(2, 0, 20m, 0), Row(99, 0, 10m, 0)
                }
            });

            var rates = document.Positions.Select(p => p.VatRate).ToList();
            Assert.Equal(0.23, rates[0].Value, 6);
            Assert.Equal(new VatRateType?[] { VatRateType.Normal, VatRateType.Zero, VatRateType.ZeroPromotion, VatRateType.Exempt, null }, rates.Select(r => r?.Type));
            Assert.True(rates[3].IsNP);
            // Each row's net becomes the position's price and its VAT the VatValuePLN, with
            // quantity 1.
            Assert.Equal(new decimal?[] { 100.00m, 50m, 30m, 20m, 10m }, document.Positions.Select(p => p.Price));
            Assert.Equal(new decimal?[] { 23.00m, 0, 0, 0, 0 }, document.Positions.Select(p => p.VatValuePLN));
            Assert.All(document.Positions, p => Assert.Equal(1, p.Quantity));
        }

        /// <summary>
        /// EUR with SOD type FZW takes FZW's currency type ZKE and parses the comma rate 4,3215; an
        /// empty currency and a lower-case pln are both treated as PLN, taking TypePLN ZK with no
        /// rate, whether or not a SOD type is given.
        /// </summary>
        [Theory]
        [InlineData("EUR", "FZW", "4,3215", "ZKE", 4.3215)]
        [InlineData("", "FZW", null, "ZK", null)]
        [InlineData("pln", null, null, "ZK", null)]
        public void Currency_ChoosesTypeAndRate_TypeSettingsFallBackToDefaults(string currency, string sodType, string rate, string expectedType, double? expectedRate)
        {
            // Default fills every field; FZW sets only TypeCurrency, so its missing fields must
            // come from Default, which the Department assertion checks in every case.
            _settings.Types["Default"] = new TypeSettings { TypePLN = "ZK", SeriesPLN = "A", TypeCurrency = "ZKW", Department = "MAG" };
            _settings.Types["FZW"] = new TypeSettings { TypeCurrency = "ZKE" };

            var document = Prepare(new SODVatNoteDetailDTO
            {
                cursmb = currency,
                jpk_procedures = new List<SODJpkProceduresDTO>(),
                type_of_accountant_document = sodType == null ? null : new SODTypeOfAccountantDocumentDTO { code__ = sodType },
                exchange_rate = rate == null ? null : new SODExchangeRateDTO { cr_avg = rate }
            });

            Assert.Equal(expectedType, document.TypeCode);
            Assert.Equal("MAG", document.Department);
            // The same rate is expected for both CurrencyRate and CurrencyRateCIT, or null for
            // both in PLN.
            Assert.Equal(expectedRate, document.CurrencyRate);
            Assert.Equal(expectedRate, document.CurrencyRateCIT);
        }

        [Fact]
        public void HeaderAndPostings_AreCarriedOver()
        {
            var document = Prepare(new SODVatNoteDetailDTO
            {
                number = "FV/1",
                bkacnr = "11 1020 3040",
                jpk_procedures = new List<SODJpkProceduresDTO> { new SODJpkProceduresDTO { code__ = "MPP" }, new SODJpkProceduresDTO { code__ = "TT_D" } },
                basic_accounting = new List<SODDecreeDTO>
                {
                    new SODDecreeDTO { side__ = "WN", acount = "402", value_ = 10, cvalue = 10, posit_ = 0 },
                    new SODDecreeDTO { side__ = "MA", acount = "202", value_ = 8, cvalue = 8, posit_ = 0 },
                    new SODDecreeDTO { side__ = "MA", acount = "221", value_ = 2, cvalue = 2, posit_ = 1 }
                },
                parallel_accounting = new List<SODDecreeDTO> { new SODDecreeDTO { side__ = "WN", acount = "502", value_ = 10, cvalue = 10, posit_ = 4, parall = true } }
            });

            // The bank account loses its spaces and the JPK procedure codes are joined with commas
            // in their given order.
            Assert.Equal("FV/1", document.ForeignDocumentNumber);
            Assert.Equal("1110203040", document.BankAccountNo);
            Assert.Equal("MPP,TT_D", document.JPK_V7Attributes);
            var records = document.AccountingRecords;
            // Postings sharing a posit_ merge into one record: WN 402 and MA 202, both at 0, form
            // position 1 with both sides; MA 221 at 1 becomes position 2 with no debit; the
            // parallel WN 502 at 4 becomes position 5, so each position is posit_ plus one.
            Assert.Equal(new[] { "402", null, "502" }, records.Select(r => r.DebetAccount));
            Assert.Equal(new[] { "202", "221", null }, records.Select(r => r.CreditAccount));
            Assert.Equal(new[] { 1, 2, 5 }, records.Select(r => r.Position));
            Assert.Equal(new[] { false, false, true }, records.Select(r => r.IsParallel));
        }

        /// <summary>
        /// Every lookup returns null or an empty query, so nothing on the document comes from a
        /// stored contractor or product.
        /// </summary>
        private sealed class NoContractors : IContractorRepository
        {
            public Contractor GetContractor(int id) => null;
            public IQueryable<ContractorsShort> GetContractorsShortIQueryable(WorkingContext workingContext) => new ContractorsShort[0].AsQueryable();
        }

        private sealed class NoProducts : IProductRepository
        {
            public Product GetProduct(int id) => null;
            public Product GetProduct(string shortcut) => null;
            public IQueryable<ProductsShort> GetProductsShortIQueryable() => new ProductsShort[0].AsQueryable();
            public DocumentProductInfo GetDocumentProductInfo(int id) => null;
        }
    }
}
