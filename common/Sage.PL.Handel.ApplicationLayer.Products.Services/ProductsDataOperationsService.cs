/*
 * Stores a product received as metadata data under the "Product" path through a single "Update"
 * operation. ExecuteOperation checks that the operation is offered and builds the Product DTO.
 * Columns then turns the DTO's filled fields into a column map. In one TransScope the code inserts
 * a row when the id is 0, otherwise updates the row of that id, then writes each price type with
 * SavePrice. An exception inside the try becomes an error result. On success the id is written
 * back into the DTO before the result is built, and subclasses can change how rows are written by
 * overriding the virtual Insert, Update and SavePrice.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Handel.Interfaces.Metadata.DTO;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.ApplicationLayer.Products.Services
{
    /// <summary>
    /// Stores the product of the "Product" data ("Update"): inserts it when the "Id" parameter is 0,
    /// else updates the product of that id. Only the fields the data fills are written (dbo.Products),
    /// with each selling price of the data (dbo.ProductSellingPrices); a row that can't be stored
    /// gives an error with the reason.
    /// </summary>
    public class ProductsDataOperationsService : IDataOperationsService
    {
        /// <summary>
        /// Creates the Product DTO from the operation arguments and turns the stored DTO back into
        /// an operation result.
        /// </summary>
        private readonly IMetadataDTOFactory metadataDTOFactory;

        public ProductsDataOperationsService(IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>The data this service is registered for.</summary>
        public static IList<string> DataXPaths => new[] { XPathExtensions.JoinWithRoot("Product") };

        /// <summary>
        /// Only reports whether the operation is offered for the path; the data itself is not
        /// checked here.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, GetOperation(operationArgs.DataXPath, operationArgs.OperationName) != null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The request is refused before any DTO is built or any SQL runs, so an unknown
            // operation or path leaves the database untouched.
            if (GetOperation(operationArgs.DataXPath, operationArgs.OperationName) == null)
            {
                return new OperationResult(operationArgs,
                    $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                    MessageSeverity.Error);
            }
            var product = metadataDTOFactory.Create<Product>(operationArgs, true);
            // A missing "Id" parameter reads as 0, so a call without it inserts a new product.
            int id = operationArgs.GetParam("Id", 0);
            // Built outside the try, so an exception raised while reading the DTO reaches the
            // caller instead of becoming an error result.
            var columns = Columns(product);
            try
            {
                // The product row and its prices are written in one scope; Complete is reached
                // only after every price is saved.
                using (var scope = new TransScope())
                {
                    if (id == 0)
                    {
                        // id becomes the database's new id, so the prices below refer to the
                        // inserted row.
                        id = Insert(columns);
                    }
                    else if (!Update(id, columns))
                    {
                        // Returning here skips scope.Complete(); for example, Update(7, …)
                        // touching no row gives an error naming id 7.
                        return new OperationResult(operationArgs, $"Nie znaleziono towaru o identyfikatorze {id}.", MessageSeverity.Error);
                    }
                    // The price types present in the data are saved in the DTO's order; a price
                    // type absent from the data keeps its stored row.
                    foreach (var price in product.PriceTypes.GetItems<PriceType>())
                    {
                        SavePrice(id, price);
                    }
                    scope.Complete();
                }
            }
            catch (Exception e)
            {
                // Any exception from Insert, Update or SavePrice becomes an error result carrying
                // the exception's message.
                return new OperationResult(operationArgs, e.Message, MessageSeverity.Error);
            }
            // Reached only on success, so the result of an insert carries the new product's id.
            product.Id.Value = id;
            return metadataDTOFactory.GetResult(product, operationArgs);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // There is one operation, "Update", and only for the path in DataXPaths; any other
            // path gets an empty list.
            return DataXPaths.Contains(dataXPath) ? new List<DataOperation> { new DataOperation(dataXPath, "Update", "BuildIn", "CRUD") } : new List<DataOperation>();
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            // A null result is read by the two methods above as "not offered".
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>Inserts the product row with the given columns; returns its new id.</summary>
        protected virtual int Insert(IDictionary<string, object> columns)
        {
            // Column names are the keys of Columns and each value is a parameter of the same name:
            // with Name and Type this gives INSERT INTO dbo.Products (Name, Type) OUTPUT
            // inserted.Id VALUES (@Name, @Type), and the OUTPUT scalar is converted to the new id.
            return Convert.ToInt32(SqlAccess.Scalar(
                "INSERT INTO dbo.Products (" + string.Join(", ", columns.Keys) + ") OUTPUT inserted.Id VALUES (@" + string.Join(", @", columns.Keys) + ")",
                Parameters(columns)));
        }

        /// <summary>Writes the given columns to the product row of the id; false when there is no such row.</summary>
        protected virtual bool Update(int id, IDictionary<string, object> columns)
        {
            // Builds SET Name = @Name, Type = @Type from the same keys and adds @Id; an
            // affected-row count above 0 means the product existed.
            return SqlAccess.Execute("UPDATE dbo.Products SET " + string.Join(", ", columns.Keys.Select(c => c + " = @" + c)) + " WHERE Id = @Id",
                Parameters(columns).Concat(new[] { new SqlParameter("@Id", id) }).ToArray()) > 0;
        }

        /// <summary>Stores the sale price and currency of the price's type; an empty one keeps what is stored.</summary>
        protected virtual void SavePrice(int productId, PriceType price)
        {
            // COALESCE keeps the stored value or currency when its parameter is null, meaning the
            // field was empty in the data; when no row matched (@@ROWCOUNT = 0) a row is inserted,
            // with value 0 if no price was given.
            SqlAccess.Execute(
                "UPDATE dbo.ProductSellingPrices SET Value = COALESCE(@value, Value), Currency = COALESCE(@currency, Currency) " +
                "WHERE ProductId = @product AND TypeId = @type; " +
                "IF @@ROWCOUNT = 0 INSERT INTO dbo.ProductSellingPrices (ProductId, TypeId, Value, Currency) VALUES (@product, @type, COALESCE(@value, 0), @currency)",
                new SqlParameter("@value", Filled(price, "SalePrice") ? (object)price.SalePrice.Value : null),
                new SqlParameter("@currency", Filled(price, "Currency") ? price.Currency.Value : null),
                new SqlParameter("@product", productId), new SqlParameter("@type", price.PriceTypeId.Value));
        }

        /// <summary>The dbo.Products columns of the fields the data fills.</summary>
        private static IDictionary<string, object> Columns(Product product)
        {
            var columns = new Dictionary<string, object>();
            // Adds a column only when the field's element exists with non-empty text; the value
            // lambda runs only then, so an absent field is never read.
            void Add(string column, string field, Func<object> value)
            {
                if (Filled(product, field))
                    columns[column] = value();
            }
            Add("Shortcut", "Shortcut", () => product.Shortcut.Value);
            Add("Name", "Name", () => product.Name.Value);
            // Data field names differ from column names here: ValueVAT fills VatRateId and
            // CustomMeasureUnit fills UnitOfMeasure.
            Add("VatRateId", "ValueVAT", () => product.ValueVAT.Value);
            Add("UnitOfMeasure", "CustomMeasureUnit", () => product.CustomMeasureUnit.Value);
            // The data's types 0 to 3 are the table's; its 4 (margin service) is the table's MarginService.
            Add("Type", "Type", () => product.Type.Value == 4 ? (int)ProductType.MarginService : product.Type.Value);
            Add("KindId", "Kind", () => product.Kind.Value);
            Add("BasePrice", "BasePriceNetto", () => product.BasePriceNetto.Value);
            Add("BasePriceCurrency", "BasePriceCurrency", () => product.BasePriceCurrency.Value);
            Add("LastPurchasePrice", "BuyPrice", () => product.BuyPrice.Value);
            Add("PurchasePriceInCurrency", "BuyPriceNotInPLN", () => product.BuyPriceNotInPLN.Value);
            Add("PurchaseCurrency", "BuyCurrency", () => product.BuyCurrency.Value);
            // Of all bar codes only the first non-empty value is stored; with none, BarCode is
            // left out, so an update keeps the stored one.
            var barCode = product.BarCodes.GetItems<BarCode>().Select(b => b.BarCodeValue.Value).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            if (barCode != null)
                columns["BarCode"] = barCode;
            return columns;
        }

        /// <summary>
        /// Only emptiness counts, so an element holding "0" is filled and gets written.
        /// </summary>
        private static bool Filled(MetadataDTO dto, string field) => !string.IsNullOrEmpty(dto.Element.Element(field)?.Value);

        /// <summary>
        /// One parameter per column, named "@" plus the column, matching the names Insert and
        /// Update put into the SQL text.
        /// </summary>
        private static SqlParameter[] Parameters(IDictionary<string, object> columns) =>
            columns.Select(c => new SqlParameter("@" + c.Key, c.Value)).ToArray();
    }
}
