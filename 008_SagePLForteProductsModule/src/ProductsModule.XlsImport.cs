/*
 * Imports products from a spreadsheet stream. It reads the workbook into a DataSet with the first
 * row as headers, checks that the four required columns exist, and loads the reference lists once.
 * It then builds a fresh product DTO for each row and maps every non-empty cell into it by header
 * text. Each product is saved through UpdateProduct, which updates the product that already has
 * the same code or creates a new one. Row failures are collected as errors, and failed currency or
 * unit lookups as warnings. When every row is done, the progress display closes and a single
 * validation window shows the summary, errors and warnings.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.ApplicationLayer.Server;
using Sage.PL.Common.Metadata.Infrastructure;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Metadata.DTO;
using Sage.PL.HandelBusinessLayer.Interfaces.Navigators;
using Sage.PL.HandelBusinessLayer.Services;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExcelDataReader;
using System.Data;
using System.Xml.Linq;

namespace Sage.PL.Forte.Products.Module
{
  public partial class ProductsModule : IModule, IPostInitializableModule
  {
    /// <summary>
    /// Dodawanie towarów z pliku xls.
    /// </summary>
    /// <param name="stream">plik xls</param>
    private MessageResult SaveProductsFromXlsFile(FileStream stream)
    {
      // Counts rows whose save returned a non-error result. It drives the plural-sensitive summary
      // at the end and is not incremented for rows dropped by a parse failure, a rejected VAT rate
      // or a failed save.
      int loadedProducts = 0;
      // Holds one text per product that was not saved. Each entry becomes an Error-severity
      // message in the final window, listed after the summary line.
      List<string> messageErrors = new List<string>();
      // Holds warnings for products whose currency or unit lookups returned false. They become
      // Warning-severity messages listed after all errors.
      List<string> messageNotifications = new List<string>();
      // The reader wraps the caller's stream. The using block disposes the reader on every exit,
      // including the early error returns inside it.
      using (var reader = ExcelReaderFactory.CreateReader(stream))
      {
        //Wczytywanie pliku xls do obiektu DataSet
        DataSet department = reader.AsDataSet(new ExcelDataSetConfiguration()
        {
          ConfigureDataTable = (_) => new ExcelDataTableConfiguration()
          {
            UseHeaderRow = true
          }
        });

        // Only a workbook with exactly one sheet is accepted. Zero sheets or several sheets go to
        // the else branch, which returns an error before any product is built.
        if (department.Tables.Count == 1)
        {
          DataTable departmentTable = department.Tables[0];

          #region Walidacja pliku xls

          // Each flag becomes true when its header is first seen and is not tested again, so a
          // later column with a different name cannot reset it.
          bool foundColumnCode = false, foundColumnName = false, foundColumnVatRate = false, foundColumnType = false;
          // Headers are lower-cased and trimmed before comparison, so " Stawka VAT " satisfies
          // "stawka vat". Column position does not matter for this check.
          for (int columnId = 0; columnId < departmentTable.Columns.Count; columnId++)
          {
            if (!foundColumnCode)
            {
              // Only the header text is examined. A required column whose cells are all empty
              // still passes here, and its cells are later skipped by the whitespace check in the
              // row loop.
              foundColumnCode = departmentTable.Columns[columnId].ToString().ToLower().Trim().Equals("kod");
            }
            if (!foundColumnName)
            {
              foundColumnName = departmentTable.Columns[columnId].ToString().ToLower().Trim().Equals("nazwa");
            }
            if (!foundColumnVatRate)
            {
              foundColumnVatRate = departmentTable.Columns[columnId].ToString().ToLower().Trim().Equals("stawka vat");
            }
            if (!foundColumnType)
            {
              foundColumnType = departmentTable.Columns[columnId].ToString().ToLower().Trim().Equals("typ");
            }
            // Scanning stops as soon as all four required headers are found. Columns after that
            // point are not needed for validation, but the row loop still reads them.
            if (foundColumnCode && foundColumnName && foundColumnVatRate && foundColumnType) { break; }
          }
          // If any of the four headers is missing, the whole import stops with an error dialog.
          // Nothing has been saved and progress reporting has not started, so no cleanup is needed
          // on this path.
          if (!foundColumnCode || !foundColumnName || !foundColumnVatRate || !foundColumnType)
          {
            // string.Format with an empty argument array returns the text unchanged. Whatever
            // showMessage.ShowError returns becomes this method's result.
            return showMessage.ShowError(
              string.Format("Nieprawidłowe formatowanie pliku .xls. Wymagane są cztery pola: Nazwa, Kod, Stawka VAT oraz Typ.\n" +
                "Przykładowy format pliku można pobrać eksportując towary 'Eksportem specjalnym do excela'.", Array.Empty<object>()));
          }

          #endregion
          // The reference lists are read once, before the row loop. Every row is matched against
          // the same in-memory snapshot instead of querying the repositories per cell.
          var unitsOfMeasure = uoMRepository.GetAll();
          // The currencies list is passed to SetCurrency and SetPriceTypeCurrency for the base
          // price, purchase price and per-price-type currency columns.
          var currencies = currenciesRepository.GetAll();
          // The VAT rates list is searched by exact trimmed name in the "stawka vat" branch. Rates
          // added while the import runs are not seen.
          var vatRates = vatRatesRepository.GetAll();
          // The product kinds come from the repository resolved from the container, used through
          // IProductKindsNavigator. GetProductKindId later receives the resulting list for the
          // "rodzaj" column.
          var productKinds = ((IProductKindsNavigator)container.Resolve<IProductKindsRepository>()).GetAll();

          DREnumerable<CElement> productMarkerResult;
          // Two element lists are fetched by fixed identifiers, each call wrapped in
          // CResult.Verify. The result is copied with ToList so that each row's lookup runs over
          // an in-memory list.
          CResult.Verify(FElements.GetElements(new CIdentifier(new Guid("52f63814-c0b7-48da-86ba-b6aab7efacaa")), true,
            out productMarkerResult));
          // This list is read by GetProductMarkerId for the "znacznik" column of every row.
          List<CElement> productMarkerResultList = productMarkerResult.ToList();
          DREnumerable<CElement> agriculturalPromotionFundResult;
          CResult.Verify(FElements.GetElements(new CIdentifier(new Guid("B0495178-45CA-45c3-880F-3E0579A17AE1")), true,
            out agriculturalPromotionFundResult));
          // This list is read by GetAgriculturalPromotionFundId for the "fundusz promocji rolnej"
          // column of every row.
          List<CElement> agriculturalPromotionFundResultList = agriculturalPromotionFundResult.ToList();

          // Progress reporting starts only after header validation has passed. The early error
          // returns above therefore never leave a progress display open.
          operationProgressService.IsOperationInProgress = true;
          operationProgressService.Text = $"Trwa import {departmentTable.Rows.Count} towarów ... ";
          operationProgressService.Minimum = 0;
          // Maximum is the total row count, but SetProgress runs only for saved products. For
          // example, 10 rows with 2 failures advance the bar by 8 steps before it is closed.
          operationProgressService.Maximum = departmentTable.Rows.Count;

          // Rows are processed independently. A failed row is recorded and the loop continues,
          // including a row with a numeric cell that cannot be parsed.
          for (int i = 0; i < departmentTable.Rows.Count; i++)
          {
            // The currency flags start true and become false only when the matching column is
            // present, its cell is non-empty and the Set helper returns false. A missing column
            // never produces a warning. There is one flag for the base price, one for the purchase
            // price, and one for each price type A to T.
            bool unitOfMeasureValidated = true,
            currencyValidated = true, purchaseCurrencyValidated = true, priceTypeACurrencyValidated = true,
            priceTypeBCurrencyValidated = true, priceTypeCCurrencyValidated = true, priceTypeDCurrencyValidated = true,
            priceTypeECurrencyValidated = true, priceTypeFCurrencyValidated = true, priceTypeGCurrencyValidated = true,
            priceTypeHCurrencyValidated = true, priceTypeICurrencyValidated = true, priceTypeJCurrencyValidated = true,
            priceTypeKCurrencyValidated = true, priceTypeLCurrencyValidated = true, priceTypeMCurrencyValidated = true,
            priceTypeNCurrencyValidated = true, priceTypeOCurrencyValidated = true, priceTypePCurrencyValidated = true,
            priceTypeQCurrencyValidated = true, priceTypeRCurrencyValidated = true, priceTypeSCurrencyValidated = true,
            priceTypeTCurrencyValidated = true;
            //Walidacja czy zmapowany jest plik - wymagane jest pole Nazwa, Kod, Stawka VAT, Typ, 
            bool vatRateValidated = false; //Sprawdzas czy stawka VAT istnieje w bazie
            // The product XPath, initial XML, operation arguments and DTO are all created anew for
            // each row. Values set for one product therefore never carry over into the next.
            string xPath = Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("Product");
            // The initial data gives the DTO its starting field values. Any column that is absent
            // or empty for a row leaves that field at this value.
            XDocument initialData = xmlCreationService.GetInitialData(xPath);
            // The operation name "Update" is used for both new and existing products. The
            // distinction is made later by the id passed to UpdateProduct, which is 0 when no
            // product has the row's code.
            ExecuteOperationArgs executeOperationArgs = new ExecuteOperationArgs(xPath, "Update", null);
            // The initial XML is attached before the DTO is created, so the factory builds the
            // product over this data.
            executeOperationArgs.Data = initialData;

            // The DTO is tied to executeOperationArgs. Both are handed to UpdateProduct after the
            // columns are mapped.
            Sage.PL.Handel.Interfaces.Metadata.DTO.Product productSettings = metadataDTOFactory.Create<Sage.PL.Handel.Interfaces.Metadata.DTO.Product>(executeOperationArgs, true);
            // A barcode entry is added to every product before the columns are read. If there is
            // no "kod paskowy" cell, the entry stays attached without a barcode value.
            BarCode productBarCodeMapped = productSettings.BarCodes.AddNew<BarCode>();
            productBarCodeMapped.UnitTypeGuid.Value = Guid.Empty;
            // Id -1 is the marker the "kod paskowy" branch searches for, so the cell value goes
            // into this entry rather than any other barcode.
            productBarCodeMapped.Id.Value = -1;

            // The default unit "szt" is set before the column loop, so a later "jednostka miary"
            // cell in the same row can override it. An empty unit cell keeps "szt".
            SetDefaultUnitOfMeasure(productSettings, "szt");

            // The try covers only the column mapping. A FormatException from any numeric cell
            // abandons the whole row, including fields already set from earlier columns.
            try
            {
            // Columns are handled in sheet order. This matters for price types: a "typ X" property
            // column only has an effect after the "typ X nazwa" column of the same letter has
            // created the entry.
            for (int j = 0; j < departmentTable.Columns.Count; j++)
            {
              string column = departmentTable.Columns[j].ToString();
              // DataTable cells for empty spreadsheet cells hold DBNull, whose ToString is an
              // empty string. The whitespace check below skips them, so such a field keeps its
              // initial value.
              object item = departmentTable.Rows[i][j];

              if (!string.IsNullOrWhiteSpace(item.ToString()))
              {
                // Unlike the header scan, this loop lower-cases the header but does not trim it.
                // Only an exact lower-case match selects a branch, and a header that matches none
                // is ignored without a message.
                if (column.ToLower().Equals("kod"))
                {
                  // The trimmed code becomes Shortcut. It later identifies an existing product
                  // through productRepository.GetProduct and appears in every error and warning
                  // text for the row.
                  productSettings.Shortcut.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("nazwa"))
                {
                  // The name is stored trimmed and not checked here. Any rule about it is left to
                  // the save in UpdateProduct.
                  productSettings.Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("znacznik"))
                {
                  // The trimmed cell text is resolved against the marker list loaded before the
                  // loop, and whatever id GetProductMarkerId returns is stored.
                  productSettings.Marker.Value = GetProductMarkerId(productMarkerResultList, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ"))
                {
                  // The type text is trimmed, lower-cased and compared with five names that map to
                  // 0 to 4. For example, " Usługa " gives 1. Any other text leaves Type at its
                  // initial value without adding an error.
                  if (item.ToString().Trim().ToLower() == "artykuł") { productSettings.Type.Value = 0; }
                  if (item.ToString().Trim().ToLower() == "usługa") { productSettings.Type.Value = 1; }
                  if (item.ToString().Trim().ToLower() == "zestaw") { productSettings.Type.Value = 2; }
                  if (item.ToString().Trim().ToLower() == "komplet") { productSettings.Type.Value = 3; }
                  if (item.ToString().Trim().ToLower() == "usługa marża") { productSettings.Type.Value = 4; }
                }
                else if (column.ToLower().Equals("cena bazowa netto"))
                {
                  // A numeric spreadsheet cell arrives as a double, and its ToString uses the
                  // current culture, so it parses back under the same culture. A text cell must
                  // use the current culture's decimal separator, otherwise FormatException sends
                  // the row to the catch below.
                  double basePriceNetto = Convert.ToDouble(item.ToString().Trim());
                  productSettings.BasePriceNetto.Value = basePriceNetto;
                }
                else if (column.ToLower().Equals("waluta ceny bazowej"))
                {
                  //Ustawianie waluty po ID waluty ale najpierw trzeba zrobić zapytanie po nazwie skrótu i uzyskać Identifier i ustawieniu wartości ID dla kolumny Currency
                  currencyValidated = SetCurrency(1, productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("cena zakupu pln"))
                {
                  double buyPrice = Convert.ToDouble(item.ToString().Trim());
                  // The purchase price in the home currency is stored as parsed. No check ties it
                  // to the foreign-currency purchase price column.
                  productSettings.BuyPrice.Value = buyPrice;
                }
                else if (column.ToLower().Equals("cena zakupu walutowa"))
                {
                  double buyPriceNotInPLN = Convert.ToDouble(item.ToString().Trim());
                  // Parsing follows the same culture rules as the base price, and a malformed
                  // value discards the whole row.
                  productSettings.BuyPriceNotInPLN.Value = buyPriceNotInPLN;
                }
                else if (column.ToLower().Equals("waluta ceny zakupu"))
                {
                  // Selector 2 makes SetCurrency apply the cell to the purchase price currency. A
                  // false result produces the purchase-currency warning once the row is finished.
                  purchaseCurrencyValidated = SetCurrency(2, productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("grupy towarowe"))
                {
                  // The product group text is copied as trimmed, without a lookup.
                  productSettings.GroupJPK.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("pkwiu"))
                {
                  // The PKWIU code is copied as trimmed, without format validation in this method.
                  productSettings.CodePKWIU.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("kod cn"))
                {
                  // The CN code is copied as trimmed, with no further checks here.
                  productSettings.CodeCN.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("mechanizm podzielonej płatności"))
                {
                  // The three flag columns store true only for "true" in any letter case; a
                  // boolean cell's ToString gives "True", which matches after lower-casing. Any
                  // other non-empty text, such as "tak" or "1", stores false.
                  if (item.ToString().ToLower() == "true") { productSettings.SplitPayment.Value = true; } else { productSettings.SplitPayment.Value = false; }
                }
                else if (column.ToLower().Equals("50% vat"))
                {
                  // The same rule applies: untrimmed text compared with "true", and anything else
                  // stores false.
                  if (item.ToString().ToLower() == "true") { productSettings.VAT50.Value = true; } else { productSettings.VAT50.Value = false; }
                }
                else if (column.ToLower().Equals("odwrotne obciążenie"))
                {
                  // The same rule applies again. An empty cell is skipped earlier and leaves the
                  // initial value rather than forcing false.
                  if (item.ToString().ToLower() == "true") { productSettings.ReverseCharge.Value = true; } else { productSettings.ReverseCharge.Value = false; }
                }
                else if (column.ToLower().Equals("fundusz promocji rolnej"))
                {
                  // The trimmed cell is resolved against the fund list loaded once before the
                  // loop. The id returned by GetAgriculturalPromotionFundId is stored as is.
                  productSettings.AgriculturalPromotionFund.Value = GetAgriculturalPromotionFundId(agriculturalPromotionFundResultList, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("kod paskowy"))
                {
                  //Wstawianie kodu paskowego do nowego wiersza (Id = -1)
                  foreach (BarCode barcodeitem in productSettings.BarCodes.GetItems<BarCode>())
                  {
                    if (barcodeitem.Id.Value == -1)
                    {
                      // Only the first entry with Id -1 is filled, because of the break below. A
                      // second "kod paskowy" column in the same row overwrites this same entry.
                      barcodeitem.BarCodeValue.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("jednostka miary")) //Jednostka miary
                {
                  //Następnie pobieranej identyfikator jednostki miary i ustawieniu wartości UnitOfMeasure
                  unitOfMeasureValidated = SetUnitOfMeasure(productSettings, unitsOfMeasure, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("stawka vat"))
                {
                  //Pobieranie stawki vat po nazwie
                  var vatRate = vatRates.Where(x => x.Name.Trim() == item.ToString().Trim()).FirstOrDefault();
                  // Matching is exact on trimmed names and case-sensitive. If the cell is "23%", a
                  // rate named "23%" must exist. An empty VAT cell never reaches this branch, so
                  // the flag stays false and the row is saved with the initial VAT value.
                  if (vatRate != null)
                  {
                    // Here false means a matching rate was found. The flag stays false, and the
                    // row goes on to the save below.
                    vatRateValidated = false;
                    // The stored value is the rate's Id, not its name or percentage.
                    productSettings.ValueVAT.Value = vatRate.Id;
                  }
                  else { vatRateValidated = true; }
                }
                else if (column.ToLower().Equals("rodzaj"))
                {
                  // The kind name is resolved through GetProductKindId over the list read before
                  // the row loop.
                  productSettings.Kind.Value = GetProductKindId(productKinds, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("katalog"))
                {
                  //Pobieranie ID katalogu
                  string directoryName = item.ToString();
                  // The C# literal "\\" is a single backslash. A cell holding only "\" becomes
                  // "Towary". Otherwise every backslash is removed: "\Napoje\" becomes "Napoje"
                  // and "A\B" becomes "AB", so only the name text reaches the lookup.
                  if (directoryName == "\\") { directoryName = "Towary"; } //Backslash oznacza katalog ROOT
                  else if (directoryName.Contains("\\")) { directoryName = directoryName.Replace("\\", ""); }
                  // GetProductCatalogId receives the cleaned name, and the id it returns is stored
                  // on the product.
                  productSettings.Catalog.Value = GetProductCatalogId(directoryName);
                }
                else if (column.ToLower().Equals("typ a nazwa"))
                {
                  // Each "typ X nazwa" column appends a new PriceType with a fixed PriceTypeId and
                  // letter: A to D use ids 1 to 4, and E to T use 16 to 31. A repeated name column
                  // for the same letter appends a second entry, and the lookups by letter below
                  // update only the first one.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 1;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "A";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ a przeliczanie cen"))
                {
                  // This finds the first entry with letter A. If the "typ a nazwa" cell was empty
                  // or comes later in column order, nothing matches and the value is dropped
                  // without a message.
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "A")
                    {
                      // The flag follows the same rule as the other boolean columns: only "true"
                      // in any case sets it, and anything else clears it.
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ a narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "A")
                    {
                      // The "narzut" column fills Margin. The parse happens only once an entry
                      // with letter A exists; if it fails, FormatException discards the whole row.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ a marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "A")
                    {
                      // The "marża" column fills Overhead, the other way round from the previous
                      // column. Both are parsed with the current culture.
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ a cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "A")
                    {
                      // The sale price is set as given. This method does not recompute it from the
                      // margin or overhead columns.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ a waluta"))
                {
                  // SetPriceTypeCurrency receives the letter, the product and the currencies list.
                  // A false result sets the type A flag and later produces a warning naming price
                  // type A.
                  priceTypeACurrencyValidated = SetPriceTypeCurrency("A", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ a netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "A")
                    {
                      // The netto/brutto text is stored trimmed, exactly as written, with no check
                      // against a fixed set of values.
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ b nazwa"))
                {
                  // Price type B gets PriceTypeId 2. Its other columns are matched by the letter
                  // "B", so they must follow this column in the sheet.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 2;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "B";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ b przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "B")
                    {
                      // Only the first type B entry is changed, because of the break that follows.
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ b narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "B")
                    {
                      // A value such as "10,5" parses under a culture with a comma decimal
                      // separator. Otherwise FormatException abandons the row before this product
                      // is saved.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ b marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "B")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ b cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "B")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ b waluta"))
                {
                  // A false result marks the type B currency flag, which later adds a warning
                  // mentioning price type B.
                  priceTypeBCurrencyValidated = SetPriceTypeCurrency("B", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ b netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "B")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ c nazwa"))
                {
                  // Price type C gets PriceTypeId 3. If this cell is empty, no C entry exists and
                  // the other "typ c" columns in the row have no effect.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 3;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "C";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ c przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "C")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ c narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "C")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ c marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "C")
                    {
                      // Overhead for type C is parsed like every other numeric column, with the
                      // same FormatException path.
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ c cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "C")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ c waluta"))
                {
                  // The type C currency result is kept only in its own flag. It affects the
                  // warnings, not whether the product is saved.
                  priceTypeCCurrencyValidated = SetPriceTypeCurrency("C", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ c netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "C")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ d nazwa"))
                {
                  // Price type D gets PriceTypeId 4. This is the last letter with an id directly
                  // after the previous one; from E onward the ids start at 16.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 4;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "D";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ d przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "D")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ d narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "D")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ d marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "D")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ d cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "D")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ d waluta"))
                {
                  // This sets the type D currency flag, which is checked after the save to add a
                  // warning.
                  priceTypeDCurrencyValidated = SetPriceTypeCurrency("D", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ d netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "D")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ e nazwa"))
                {
                  // Price type E gets PriceTypeId 16. From here up to T, each letter's id is one
                  // higher than the previous letter's.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 16;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "E";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ e przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "E")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ e narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "E")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ e marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "E")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      // The overhead for type E follows the same rules as the other types: it is
                      // found by letter, only the first match is used, and it is parsed with the
                      // current culture.
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ e cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "E")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ e waluta"))
                {
                  // A false result for type E adds its own warning line after the row is
                  // processed.
                  priceTypeECurrencyValidated = SetPriceTypeCurrency("E", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ e netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "E")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ f nazwa"))
                {
                  // Price type F gets PriceTypeId 17. The name is taken from the trimmed cell
                  // text.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 17;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "F";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ f przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "F")
                    {
                      // The boolean for type F is compared untrimmed, so " true" with a leading
                      // space stores false.
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ f narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "F")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ f marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "F")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ f cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "F")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ f waluta"))
                {
                  // The type F currency flag works like the other per-letter flags and only adds a
                  // warning.
                  priceTypeFCurrencyValidated = SetPriceTypeCurrency("F", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ f netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "F")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ g nazwa"))
                {
                  // Price type G gets PriceTypeId 18, created only when its name cell is
                  // non-empty.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 18;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "G";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ g przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "G")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ g narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "G")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ g marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "G")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ g cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "G")
                    {
                      // A sale price for type G that cannot be parsed ends mapping for the whole
                      // row, not only for this price type.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ g waluta"))
                {
                  // A false result marks only the type G flag. Earlier letters' flags are
                  // unaffected.
                  priceTypeGCurrencyValidated = SetPriceTypeCurrency("G", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ g netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "G")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ h nazwa"))
                {
                  // Price type H gets PriceTypeId 19. Any "typ h" property column placed before
                  // this one in the sheet is ignored for every row.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 19;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "H";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ h przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "H")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ h narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "H")
                    {
                      // If no H entry exists, the loop finds nothing and this parse never runs, so
                      // a malformed value is then not reported either.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ h marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "H")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ h cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "H")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ h waluta"))
                {
                  // The type H currency check follows the same pattern, with its warning added
                  // after the save attempt.
                  priceTypeHCurrencyValidated = SetPriceTypeCurrency("H", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ h netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "H")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ i nazwa"))
                {
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 20;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "I";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ i przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "I")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ i narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "I")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ i marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "I")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ i cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "I")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ i waluta"))
                {
                  priceTypeICurrencyValidated = SetPriceTypeCurrency("I", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ i netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "I")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ j nazwa"))
                {
                  // Price type J gets PriceTypeId 21.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 21;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "J";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ j przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "J")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ j narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "J")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ j marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "J")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ j cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "J")
                    {
                      // Parsing for type J follows the current-culture rule shared by all numeric
                      // columns.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ j waluta"))
                {
                  // The type J currency flag stays true unless this column is present and
                  // non-empty and the lookup returns false.
                  priceTypeJCurrencyValidated = SetPriceTypeCurrency("J", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ j netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "J")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ k nazwa"))
                {
                  // Price type K gets PriceTypeId 22.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 22;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "K";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ k przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "K")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ k narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "K")
                    {
                      // The margin for type K is parsed inside the same try as all other columns,
                      // so a failure here discards the earlier fields of the row.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ k marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "K")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ k cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "K")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ k waluta"))
                {
                  // A false result for type K produces the matching warning after the save.
                  priceTypeKCurrencyValidated = SetPriceTypeCurrency("K", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ k netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "K")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ l nazwa"))
                {
                  // Price type L gets PriceTypeId 23.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 23;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "L";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ l przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "L")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ l narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "L")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ l marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "L")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ l cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "L")
                    {
                      // The sale price for type L is written only when an L entry already exists.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ l waluta"))
                {
                  // This sets the type L currency flag, used only for the warning list.
                  priceTypeLCurrencyValidated = SetPriceTypeCurrency("L", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ l netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "L")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ m nazwa"))
                {
                  // Price type M gets PriceTypeId 24.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 24;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "M";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ m przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "M")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ m narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "M")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ m marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "M")
                    {
                      // The overhead for type M is handled like the other letters: found by
                      // letter, parsed, then the loop is left.
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ m cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "M")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ m waluta"))
                {
                  // A false result from the type M currency lookup adds a warning after the row is
                  // processed.
                  priceTypeMCurrencyValidated = SetPriceTypeCurrency("M", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ m netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "M")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ n nazwa"))
                {
                  // Price type N gets PriceTypeId 25.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 25;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "N";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ n przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "N")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ n narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "N")
                    {
                      // The margin for type N needs an existing N entry, so it depends on column
                      // order like every price-type property.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ n marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "N")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ n cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "N")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ n waluta"))
                {
                  // The type N currency result goes into its own flag and later into a warning if
                  // false.
                  priceTypeNCurrencyValidated = SetPriceTypeCurrency("N", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ n netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "N")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ o nazwa"))
                {
                  // Price type O gets PriceTypeId 26.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 26;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "O";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ o przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "O")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ o narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "O")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ o marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "O")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ o cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "O")
                    {
                      // The sale price for type O is parsed under the current culture and applied
                      // to the first O entry only.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ o waluta"))
                {
                  // This sets the type O currency flag, which is checked with the others after the
                  // save.
                  priceTypeOCurrencyValidated = SetPriceTypeCurrency("O", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ o netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "O")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ p nazwa"))
                {
                  // Price type P gets PriceTypeId 27.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 27;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "P";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ p przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "P")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ p narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "P")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ p marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "P")
                    {
                      // The overhead for type P sends the row to the catch when its text cannot be
                      // parsed.
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ p cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "P")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ p waluta"))
                {
                  // A false result for type P produces its warning line later.
                  priceTypePCurrencyValidated = SetPriceTypeCurrency("P", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ p netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "P")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ q nazwa"))
                {
                  // Price type Q gets PriceTypeId 28.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 28;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "Q";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ q przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "Q")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ q narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "Q")
                    {
                      // The margin for type Q is parsed and set on the first Q entry only.
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ q marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "Q")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ q cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "Q")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ q waluta"))
                {
                  // This sets the type Q currency flag, used only to add a warning.
                  priceTypeQCurrencyValidated = SetPriceTypeCurrency("Q", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ q netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "Q")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ r nazwa"))
                {
                  // Price type R gets PriceTypeId 29.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 29;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "R";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ r przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "R")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ r narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "R")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ r marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "R")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ r cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "R")
                    {
                      // The sale price for type R follows the shared parsing rules and their
                      // FormatException path.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ r waluta"))
                {
                  // A false result for type R adds a warning after the row is processed.
                  priceTypeRCurrencyValidated = SetPriceTypeCurrency("R", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ r netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "R")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ s nazwa"))
                {
                  // Price type S gets PriceTypeId 30.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 30;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "S";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ s przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "S")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ s narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "S")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ s marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "S")
                    {
                      // The overhead for type S is written only if the S name column came first in
                      // the sheet and was non-empty.
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ s cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "S")
                    {
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ s waluta"))
                {
                  // This sets the type S currency flag for the warning list.
                  priceTypeSCurrencyValidated = SetPriceTypeCurrency("S", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ s netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "S")
                    {
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ t nazwa"))
                {
                  // Price type T gets PriceTypeId 31, the highest id this method assigns.
                  BaseMetadataDObject priceTypeSettingsElement = productSettings.PriceTypes.AddNew<PriceType>();
                  ((PriceType)priceTypeSettingsElement).PriceTypeId.Value = 31;
                  ((PriceType)priceTypeSettingsElement).Type.Value = "T";
                  ((PriceType)priceTypeSettingsElement).Name.Value = item.ToString().Trim();
                }
                else if (column.ToLower().Equals("typ t przeliczanie cen"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "T")
                    {
                      if (item.ToString().ToLower() == "true") { priceTypeItem.IsActive.Value = true; } else { priceTypeItem.IsActive.Value = false; }
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ t narzut"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "T")
                    {
                      double margin = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Margin.Value = margin;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ t marża"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "T")
                    {
                      double overhead = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.Overhead.Value = overhead;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ t cena sprzedaży"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "T")
                    {
                      // The sale price for type T is parsed like all other numeric cells and set
                      // on the first T entry.
                      double salePrice = Convert.ToDouble(item.ToString().Trim());
                      priceTypeItem.SalePrice.Value = salePrice;
                      break;
                    }
                  }
                }
                else if (column.ToLower().Equals("typ t waluta"))
                {
                  // A false result for type T sets the last of the per-letter flags checked below.
                  priceTypeTCurrencyValidated = SetPriceTypeCurrency("T", productSettings, currencies, item.ToString().Trim());
                }
                else if (column.ToLower().Equals("typ t netto/brutto"))
                {
                  foreach (PriceType priceTypeItem in productSettings.PriceTypes.GetItems<PriceType>())
                  {
                    if (priceTypeItem.Type.Value == "T")
                    {
                      // This is the last branch of the chain. Any header not listed in the chain
                      // leaves its cell unused.
                      priceTypeItem.Brutto.Value = item.ToString().Trim();
                      break;
                    }
                  }
                }
              }
            }
            }
            catch (FormatException)
            {
              // The error names the code read so far. If the code column comes after the malformed
              // numeric column, Shortcut still holds its initial value in this message.
              messageErrors.Add($"Nie zaimportowano towaru o kodzie {productSettings.Shortcut.Value}\n- Nieprawidłowa wartość liczbowa");
              // continue skips the save, the progress step and every warning check for this row,
              // so a parse failure yields exactly one error entry.
              continue;
            }

            // A false flag means either a known VAT rate was set or the row had no non-empty VAT
            // cell. Only an unknown rate name leads to the else branch.
            if (!vatRateValidated)
            {
              // The code read from the row decides between updating and creating. An empty or
              // missing code cell leaves Shortcut at its initial value for this lookup.
              var product = productRepository.GetProduct(productSettings.Shortcut.Value);
              OperationResult operationResult;
              if(product != null) 
              {
                // An existing product with the same code is updated in place through its Id, so
                // importing the same file twice updates the products the first import created.
                operationResult = UpdateProduct(productSettings, executeOperationArgs, product.Id);
              }
              else
              {
                // Id 0 is passed when no product has this code, and UpdateProduct receives the
                // same DTO and operation arguments.
                operationResult = UpdateProduct(productSettings, executeOperationArgs, 0);
              }
              
              // Success requires a non-null result without IsError. The vatRateValidated test is
              // already known to be false inside this branch.
              if (operationResult != null && !operationResult.IsError && !vatRateValidated)
              {
                loadedProducts++;
                // Progress advances only for saved products, so the bar's position equals
                // loadedProducts.
                operationProgressService.SetProgress();
              }
              else
              {
                // The error text starts with the product code. The messages from the operation
                // result, if any, are appended one per line.
                string messageError = $"Nie zaimportowano towaru o kodzie {productSettings.Shortcut.Value}\n";
                // A null result gives an error entry with only the headline, because there are no
                // messages to list.
                if (operationResult != null)
                foreach (DataFieldMessage error in operationResult.Messages)
                {
                  // Each DataFieldMessage is turned into text through its ToString by the string
                  // interpolation.
                  messageError += $"- {error}\n";
                }
                messageErrors.Add(messageError);
              }
            }
            else
            {
              // This row is not saved at all, because its VAT rate name matched no rate in the
              // list loaded before the loop.
              string messageError = $"Nie zaimportowano towaru o kodzie {productSettings.Shortcut.Value}\n- Nieprawidłowa stawka VAT";
              messageErrors.Add(messageError);
            }
            // The warning checks run for every row that got past the catch, whether it was saved,
            // rejected for its VAT rate or failed in UpdateProduct.
            if (!unitOfMeasureValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} z jednostką miary która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            // The base price currency warning depends only on SetCurrency's result with selector
            // 1, not on whether the product was saved.
            if (!currencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            // The purchase price currency warning mirrors the check above for selector 2.
            if (!purchaseCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} z walutą ceny zakupu która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            // The per-letter warnings follow, one check for each of A to T. A row can add several
            // warnings, one for each letter whose currency lookup returned false.
            if (!priceTypeACurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu A z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeBCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu B z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeCCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu C z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeDCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu D z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeECurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu E z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeFCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu F z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeGCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu G z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeHCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu H z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeICurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu I z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            // The type J warning uses the same text pattern as the other letters, differing only
            // in the letter.
            if (!priceTypeJCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu J z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeKCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu K z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeLCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu L z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeMCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu M z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeNCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu N z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeOCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu O z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypePCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu P z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeQCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu Q z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeRCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu R z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            if (!priceTypeSCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu S z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
            // The last check covers type T. After it, the loop moves to the next row with all
            // flags reset by the declarations at its top.
            if (!priceTypeTCurrencyValidated)
            {
              string messageNotification = $"Zaimportowano towar o kodzie {productSettings.Shortcut.Value} dla cennika typu T z walutą która nie istnieje w bazie.";
              messageNotifications.Add(messageNotification);
            }
          }
        }
        else
        {
          // Reached when the workbook has no sheet or more than one. The import returns before
          // progress reporting starts and before any product is read.
          return showMessage.ShowError(
            string.Format("Nieprawidłowe formatowanie pliku .xls lub dodatkowy arkusz z danymi. " +
              "Przykładowy format pliku można pobrać eksportując towary 'Eksportem specjalnym do excela'.", Array.Empty<object>()));
        }
      }
      // The final window always gets one Info line, then the errors, then the warnings, in that
      // order.
      List<DataFieldMessage> messages = new List<DataFieldMessage>();

      string productsText = "";
      // The summary uses three Polish plural forms. 1 gives "towar"; 0 or more than 4 gives
      // "towarów"; 2 to 4 gives "towary". For example, 3 gives "Zaimportowano '3' towary.", 7
      // gives "towarów" and 22 also gives "towarów".
      if (loadedProducts == 1)
      {
        productsText = ($"Zaimportowano '{loadedProducts.ToString()}' towar.");
      }
      else if (loadedProducts == 0 || loadedProducts > 4)
      {
        productsText = ($"Zaimportowano '{loadedProducts.ToString()}' towarów.");
      }
      else
      {
        productsText = ($"Zaimportowano '{loadedProducts.ToString()}' towary.");
      }
      // The summary is an Info message tied to the product root XPath, the same XPath used for the
      // error and warning entries.
      DataFieldMessage messageProducts = new DataFieldMessage()
      {
        Message = productsText,
        Severity = MessageSeverity.Info,
        XPath = Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("Product"),
      };
      messages.Add(messageProducts);
      // Each collected error text becomes its own Error-severity entry. The messageProducts
      // variable is reused, and each entry is added before the next one is created.
      if (messageErrors.Count > 0)
      {
        foreach (var message in messageErrors)
        {
          messageProducts = new DataFieldMessage()
          {
            Message = message,
            Severity = MessageSeverity.Error,
            XPath = Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("Product"),
          };
          messages.Add(messageProducts);
        }
      }
      // Warnings are added after all errors, so in the list passed to the window every error comes
      // before any warning.
      if (messageNotifications.Count > 0)
      {
        foreach (var message in messageNotifications)
        {
          messageProducts = new DataFieldMessage()
          {
            Message = message,
            Severity = MessageSeverity.Warning,
            XPath = Sage.PL.Common.Metadata.API.Extensions.XPathExtensions.JoinWithRoot("Product"),
          };
          messages.Add(messageProducts);
        }
      }

      // The progress display is closed with a final text only after the row loop has finished. The
      // early error returns never opened it.
      operationProgressService.CloseOnIdle("Zakończono import towarów");
      // All summary, error and warning entries are shown together in one validation window with
      // the given title.
      validationInfoUIService.Show(messages, null, null, true, "Kontrola poprawności danych");

      // MessageResult.OK is returned even when some or all rows failed. Row failures reach the
      // user only through the validation window.
      return MessageResult.OK;
    }
  }
}
