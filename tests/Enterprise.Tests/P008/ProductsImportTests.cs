/*
 * Tests the product import from Excel on three levels: whole files passed to
 * SaveProductsFromXlsFile, the storing of one product through UpdateProduct, and the helpers that
 * set a product's unit, currencies and price-type currencies from a cell. ProductsModuleHost
 * supplies faked services and calls the module's members by name. For storing, a real
 * MainDataOperationsService is routed to Store, which records the columns instead of writing them.
 * One test writes a sheet with ProductsImportSheet.Write and feeds it back to the import, showing
 * the two agree on the format.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ExcelDataReader;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.ApplicationLayer.Products.Services;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Metadata.DTO;
using Sage.PL.Products.ViewLayer.Views;
using Sage.PL.Users.Interfaces.Services;
using Unity;
using Xunit;
using Entities = Sage.PL.HandelBusinessLayer.Entities;

namespace Enterprise.Tests.P008
{
    /// <summary>
    /// Import of products from an Excel file (ImportProductsExecuted → SaveProductsFromXlsFile)
    /// and the mapping helpers it fills each product with.
    /// </summary>
    public class ProductsImportTests
    {
        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so data files
        /// are found next to it whatever the working directory.
        /// </summary>
        private static string Data(string file, [CallerFilePath] string source = "") => Path.Combine(Path.GetDirectoryName(source), file);

        [Theory]
        [InlineData("NoTypeColumn.xlsx", "Nieprawidłowe formatowanie pliku .xls. Wymagane są cztery pola: Nazwa, Kod, Stawka VAT oraz Typ.")]
        [InlineData("TwoSheets.xlsx", "Nieprawidłowe formatowanie pliku .xls lub dodatkowy arkusz z danymi.")]
        public void A_file_of_the_wrong_form_is_refused_before_anything_is_read(string file, string message)
        {
            var host = new ProductsModuleHost();
            string shown = null;
            host.FakeOf<IShowMessage>().On("ShowError", a => { shown = (string)a[0]; return MessageResult.OK; });
            var module = host.Resolve();

            using (var stream = File.Open(Data(file), FileMode.Open, FileAccess.Read))
                ProductsModuleHost.Call(module, "SaveProductsFromXlsFile", stream);

            // StartsWith lets the shown error carry more text after the expected message.
            Assert.StartsWith(message, shown);
            // Neither the units of measure nor the data service were touched, which shows the file
            // was refused before anything was read.
            Assert.Empty(host.FakeOf<IUoMRepository>().Calls);
            Assert.Empty(host.FakeOf<IMainDataOperationsService>().Calls);
        }

        /// <summary>
        /// An id of 0 for the code means no product has that code, so the row is inserted; an id of
        /// 7 means it is stored over product 7.
        /// </summary>
        [Theory]
        [InlineData(0, "Insert")]
        [InlineData(7, "Update 7")]
        public void An_imported_row_is_stored_as_a_new_product_or_over_the_one_of_its_code(int idOfCode, string stored)
        {
            var host = new ProductsModuleHost();
            var service = new Store();
            // The real data service resolves Store from the container, and the fake below forwards
            // the module's ExecuteOperation to it, so the module's write reaches Store's Insert or
            // Update.
            var main = new MainDataOperationsService(new UnityContainer().RegisterInstance(service));
            main.RegisterDataOperationsService<Store>(ProductsDataOperationsService.DataXPaths);
            host.FakeOf<IMainDataOperationsService>().On("ExecuteOperation", a => main.ExecuteOperation((ExecuteOperationArgs)a[0]));
            host.FakeOf<ILoginService>().On("get_CurrentUser", a => new LoggedUser { Id = 1 });
            var module = host.Resolve();
            var args = new ExecuteOperationArgs("/Product", "Update", new XmlCreationService().GetInitialData("/Product"));
            var product = new MetadataDTOFactory().Create<Product>(args, true);
            ProductsModuleHost.Call(module, "SetDefaultUnitOfMeasure", product, "szt");
            product.Shortcut.Value = "T1";
            // The Type of 4 set here is expected among the stored columns as 6.
            product.Type.Value = 4;

            var result = (OperationResult)ProductsModuleHost.Call(module, "UpdateProduct", product, args, idOfCode);

            Assert.False(result.IsError);
            Assert.Equal(stored, service.Stored);
            // Only these three columns are expected, so any extra column written fails the
            // comparison.
            Assert.Equal(new Dictionary<string, object> { { "Shortcut", "T1" }, { "UnitOfMeasure", "szt" }, { "Type", 6 } }, service.Columns);
        }

        [Fact]
        public void The_special_export_writes_a_file_the_import_takes()
        {
            var path = Path.GetTempFileName();
            var products = new Fake<IProductRepository>()
                .On("GetProduct", a => new Entities.Products.Article { VatRateId = 2 })
                .On("GetDocumentProductInfo", a => new DocumentProductInfo { ProductTypeExtId = Sage.PL.HandelBusinessLayer.Enums.ProductType.Service });
            var rates = new Fake<IVatRatesRepository>().On("GetAll", a => new[] { new Entities.VatRate { Id = 2, Name = "23%" } });
            // Product 3 is a service with VAT rate 2, which the rates fake names "23%".
            ProductsImportSheet.Write(path, new[] { new ProductCardIndexDTO { Id = 3, Shortcut = "T3", Name = "Towar" } }, products.Object, rates.Object);
            var host = new ProductsModuleHost();
            string shown = null;
            host.FakeOf<IShowMessage>().On("ShowError", a => { shown = (string)a[0]; return MessageResult.OK; });
            var module = host.Resolve();

            // Past the checks the import reads the company database, which is not here.
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read))
                Record.Exception(() => ProductsModuleHost.Call(module, "SaveProductsFromXlsFile", stream));

            // Whatever the import throws once past the format checks is swallowed by
            // Record.Exception. No error shown, plus a call to the units' GetAll, means the file
            // passed the checks and reading had begun.
            Assert.Null(shown);
            Assert.Contains(host.FakeOf<IUoMRepository>().Calls, c => c.Item1 == "GetAll");
            // Row 0 holds the headers, so the product is in row 1: code, name, VAT name, and
            // "usługa" for a service.
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
                Assert.Equal(new object[] { "T3", "Towar", "23%", "usługa" }, reader.AsDataSet().Tables[0].Rows[1].ItemArray);
        }

        /// <summary>
        /// An unknown unit returns false but is still set; an empty cell keeps the default "szt"
        /// and returns true.
        /// </summary>
        [Theory]
        [InlineData("kg", true, "kg")]
        [InlineData("xx", false, "xx")]
        [InlineData("", true, "szt")]
        public void The_unit_column_renames_the_default_unit(string unit, bool known, string expected)
        {
            var module = new ProductsModuleHost().Resolve();
            var product = new Product();
            var units = new List<Entities.UnitOfMeasure> { new Entities.UnitOfMeasure { Shortcut = "szt" }, new Entities.UnitOfMeasure { Shortcut = "kg" } };

            ProductsModuleHost.Call(module, "SetDefaultUnitOfMeasure", product, "szt");
            var result = ProductsModuleHost.Call(module, "SetUnitOfMeasure", product, units, unit);

            // Setting the unit renames the single default unit rather than adding one, and its Id
            // stays -1.
            var only = product.UnitsOfMeasure.GetItems<UnitOfMeasure>().Single();
            Assert.Equal(known, result);
            Assert.Equal(expected, product.CustomMeasureUnit.Value);
            Assert.Equal(expected, only.Unit.Value);
            Assert.Equal(-1, only.Id.Value);
            Assert.True(only.IsDefault.Value);
        }

        /// <summary>
        /// Field 1 sets the base price currency and field 2 the buy currency, while field 3 sets
        /// neither yet still returns true. An unknown code returns false but is still stored.
        /// </summary>
        [Theory]
        [InlineData(1, "EUR", true, "EUR", null)]
        [InlineData(2, "EUR", true, null, "EUR")]
        [InlineData(2, "XYZ", false, null, "XYZ")]
        [InlineData(3, "EUR", true, null, null)]
        public void The_currency_columns_set_the_base_or_the_buy_currency(int field, string currency, bool known, string basePriceCurrency, string buyCurrency)
        {
            var module = new ProductsModuleHost().Resolve();
            var product = new Product();

            var result = ProductsModuleHost.Call(module, "SetCurrency", field, product, Currencies(), currency);

            Assert.Equal(known, result);
            Assert.Equal(basePriceCurrency, product.BasePriceCurrency.Value);
            Assert.Equal(buyCurrency, product.BuyCurrency.Value);
        }

        /// <summary>
        /// The letter has to match a price type's Type as written: "b" finds no match, sets nothing
        /// and still returns true. "usd", which is not in the list, is set on B and returns false.
        /// </summary>
        [Theory]
        [InlineData("B", "EUR", true, null, "EUR")]
        [InlineData("B", "usd", false, null, "usd")]
        [InlineData("b", "EUR", true, null, null)]
        public void A_price_list_currency_goes_to_the_price_type_of_its_letter(string letter, string currency, bool known, string currencyOfA, string currencyOfB)
        {
            var module = new ProductsModuleHost().Resolve();
            var product = new Product();
            foreach (var type in new[] { "A", "B" })
                product.PriceTypes.AddNew<PriceType>().Type.Value = type;

            var result = ProductsModuleHost.Call(module, "SetPriceTypeCurrency", letter, product, Currencies(), currency);

            var types = product.PriceTypes.GetItems<PriceType>().ToList();
            Assert.Equal(known, result);
            Assert.Equal(currencyOfA, types[0].Currency.Value);
            Assert.Equal(currencyOfB, types[1].Currency.Value);
        }

        /// <summary>
        /// Only PLN and EUR count as known currencies.
        /// </summary>
        private static List<Entities.Currency> Currencies() =>
            new List<Entities.Currency> { new Entities.Currency { Shortcut = "PLN" }, new Entities.Currency { Shortcut = "EUR" } };

        /// <summary>The products' service with its SQL left out: records what it would store.</summary>
        private class Store : ProductsDataOperationsService
        {
            public Store() : base(new MetadataDTOFactory()) { }

            public string Stored;
            public IDictionary<string, object> Columns;

            /// <summary>
            /// Returns 12 as the new id without touching a database.
            /// </summary>
            protected override int Insert(IDictionary<string, object> columns) { Stored = "Insert"; Columns = columns; return 12; }

            /// <summary>
            /// Records the id it was given, so "Update 7" shows which product was overwritten.
            /// </summary>
            protected override bool Update(int id, IDictionary<string, object> columns) { Stored = "Update " + id; Columns = columns; return true; }
        }
    }
}
