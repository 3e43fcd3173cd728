/*
 * Implements the command handlers a products card index uses for copying, opening the gallery,
 * editing, creating, copying, printing and importing products, and the helpers that map imported
 * text values onto product fields. Each CanExecute handler decides availability, often through
 * VerifyAccess with a permission string, and the matching Executed handler repeats that check
 * before acting. Import opens a file dialog and hands an Excel stream to SaveProductsFromXlsFile.
 * The lookup helpers turn names from the file into ids, with fixed fallbacks. The unit and
 * currency setters write the value onto the product and report whether it matched a known entry.
 */
namespace Sage.PL.Forte.Products.Module
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Microsoft.Practices.Prism.Modularity;
    using Unity;
    using Sage.PL.App.Interfaces;
    using Sage.PL.App.Interfaces.DTO;
    using Sage.PL.App.Interfaces.Enums;
    using Sage.PL.Common.Controls;
    using Sage.PL.Common.Controls.Helpers;
    using Sage.PL.Common.Controls.Views;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Interfaces.CardIndex;
    using Sage.PL.Common.Metadata.API;
    using Sage.PL.Common.Metadata.API.DTO;
    using Sage.PL.Common.Metadata.API.Extensions;
    using Sage.PL.Common.Metadata.API.Services;
    using Sage.PL.Common.SQL.DAL;
    using Sage.PL.Common.Tools;
    using Sage.PL.Handel.Interfaces;
    using Sage.PL.Handel.Interfaces.Metadata.DTO;
    using Sage.PL.HandelBusinessLayer;
    using Sage.PL.HandelBusinessLayer.Entities;
    using Sage.PL.HandelBusinessLayer.Entities.Products;
    using Sage.PL.Products.ViewLayer.Views;
    using Sage.PL.Users.Interfaces.Services;
    using Lorvomex.Common.Defs;
    using Lorvomex.Common.StructTree.Struct;
    using Product = Sage.PL.Handel.Interfaces.Metadata.DTO.Product;
    using UnitOfMeasure = Sage.PL.Handel.Interfaces.Metadata.DTO.UnitOfMeasure;
    using ExcelDataReader;
    using System.Windows.Forms;

    public partial class ProductsModule : IModule, IPostInitializableModule
    {
        private void CanExecuteCopyProductToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            // CardIndexControlCast gives null when the sender is not a card index control, and
            // then the command stays enabled.
            var ci = this.CardIndexControlCast(sender);

            // The command is disabled only when a grid exists and reports zero selected rows; a
            // missing grid gives a null count, which is not equal to 0, so the result is true.
            e.CanExecute = ci == null || ci.Grid?.SelectedRowsCount != 0;
        }

        private void CopyProductToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var ci = this.CardIndexControlCast(sender);
            ci?.CopyToClipboard();
        }

        private void CanOpenGalleryWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            // When the parameter is not a CardIndexCommandParam, CanExecute keeps its WPF default
            // of false.
            if (e.Parameter is CardIndexCommandParam)
            {
                var parameter = e.Parameter as CardIndexCommandParam;
                // A null CurrentItemId compares as false, so the gallery needs a saved item with a
                // positive id.
                e.CanExecute = parameter.CurrentItemId > 0;
            }
        }
        
        private void OpenGalleryWindow(object sender, ExecutedRoutedEventArgs e)
        {
            int id = 0;

            if (e.Parameter is CardIndexCommandParam)
            {
                var parameter = e.Parameter as CardIndexCommandParam;
                id = parameter.CurrentItemId ?? 0;
            }

            // The id is checked again because Executed can be raised without a prior CanExecute
            // check.
            if (id > 0)
            {
                var productsGalleryView = container.Resolve<ProductsGalleryView>();

                productsGalleryView.SetProduct(id);

                shellNavigator.ShowDialog(productsGalleryView, "Galeria", WindowLayoutType.Popup);
            }
        }

        private void CanExecuteEditProduct(object sender, CanExecuteRoutedEventArgs e)
        {
            // Without edit rights the command is disabled whatever the parameter holds.
            if (!this.VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}"))
            {
                e.CanExecute = false;
                return;
            }

            if (e.Parameter is CardIndexCommandParam)
            {
                var parameter = e.Parameter as CardIndexCommandParam;
                e.CanExecute = parameter.CurrentItemId > 0;
            }
        }

        private void EditProductExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter as CardIndexCommandParam;
            if (parameter != null)
            {
                // Permission is checked again here because rights may change between the
                // CanExecute query and execution.
                if (VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}"))
                    this.OpenNewProductForm(FormState.Edit, parameter.Sources, null);
            }
        }
        private void CanExecuteNewProduct(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}");

            // The exact type is compared, so the tooltip is set only on a CommandButton itself and
            // never on a subclass.
            if (!e.CanExecute && e.OriginalSource.GetType() == typeof(CommandButton))
            {
                ((CommandButton)e.OriginalSource).ToolTip = "Użytkownik nie ma prawa modyfikacji danych oraz dodawania nowego towaru";
            }
        }

        private void NewProductExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}"))
                return;

            var commandParameter = e.Parameter as CardIndexCommandParam;
            var dict = new Dictionary<string, object>();

            if (commandParameter != null)
            {
                // With includeFilters set, a kind or catalog chosen through the card index filters
                // also counts as selected, so the new product starts in that kind or catalog.
                int? kindId = CardIndexPluginsDataHelper.GetSelectedKindId(commandParameter, includeFilters: true);
                int? catalogId = CardIndexPluginsDataHelper.GetSelectedCatalogId(commandParameter, includeFilters: true);

                // Keys are added only for found values, so the form receives an empty dictionary
                // when nothing is selected.
                if (kindId.HasValue)
                    dict.Add("KindId", kindId);

                if (catalogId.HasValue)
                    dict.Add("CatalogId", catalogId);
            }

            OpenNewProductForm(FormState.New, commandParameter?.Sources, dict);
        }
        private void CanExecuteNewProductCopy(object sender, CanExecuteRoutedEventArgs e)
        {
            var ci = this.CardIndexControlCast(sender);

            // Same selection rule as for copying to the clipboard; the permission check runs only
            // once a row is available.
            e.CanExecute = ci == null || ci.Grid?.SelectedRowsCount != 0;

            if (e.CanExecute)
                this.CanExecuteNewProduct(sender, e);
        }

        private void NewProductCopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}"))
                return;

            var commandParameter = e.Parameter as CardIndexCommandParam;
            var dict = new Dictionary<string, object>();

            if (commandParameter != null)
            {
                // Any non-zero current id is passed as TemplateId, which the form receives as the
                // product to copy from.
                if (commandParameter.CurrentItemId != 0)
                    dict.Add("TemplateId", commandParameter.CurrentItemId);
            }

            OpenNewProductForm(FormState.New, commandParameter?.Sources, dict);
        }

        private void CanExecuteNewPrint(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var parameter = e.Parameter as CardIndexCommandParam;
                e.CanExecute = parameter.CurrentItemId > 0;
            }
        }

        private void NewPrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameterCardIndex = e.Parameter as CardIndexCommandParam;

            // All three values must be present; otherwise the command does nothing and shows no
            // message.
            if (printOperation != null)
                if (printOperation.CommandParameter != null)
                    if (parameterCardIndex != null)
                    {
                        // The sources are set before Execute so the print operation runs with the
                        // card index's own sources.
                        printOperation.CommandParameter.SetSources(parameterCardIndex.Sources);
                        printOperation.Command.Execute(printOperation.CommandParameter);
                    }
        }

        private void CanExecuteImportProducts(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; the permission checks happen only on execution so the user gets a
            // message explaining the refusal.
            e.CanExecute = true;
        }


        private OperationResult UpdateProduct(Product product, ExecuteOperationArgs args, int id)
        {
            // The id is written into the product and also passed as "Id" in the additional
            // parameters of the update.
            product.Id.Value = id;

            var additionalParameters = new Dictionary<string, object>
            {
                {"Id", id },
                {"IsEdited", true },
                { "LastOperationResult", null },
                { "NotificationTag", "TW" },
                { "DataName", "Product" },
                { "TableName", "TW" },
                { "UserId", loginService.CurrentUser.Id },
                { "CommandOperationTags", "" }
            };

            // The operation is addressed by the "Product" path joined with the root and named
            // "Update"; the data comes from the caller's args.
            ExecuteOperationArgs operationArgs = new ExecuteOperationArgs(new object[] { "Product" }.JoinWithRoot(), "Update", args.Data, additionalParameters);
            return mainDataOperationsService.ExecuteOperation(operationArgs);
        }
        private void ImportProductsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The import and export right is checked first and reported as a warning; the modify
            // right is checked second and reported as an error.
            if (!VerifyAccess("{'Lorvomex':'2060','LorvomexERP':'HMF2060'}"))
            {
                this.showMessage.ShowWarning($"Użytkownik '{loginService.CurrentUser.Login}' nie ma prawa do przeprowadzania operacji importu lub eksportu danych.");
                return;
            }
            if (!VerifyAccess("{'Lorvomex':'2080','LorvomexERP':'HMF2080'}"))
            {
                this.showMessage.ShowError($"Użytkownik '{loginService.CurrentUser.Login}' nie ma prawa modyfikacji danych oraz dodawania nowego towaru");
                return;
            }

            using (var o = new OpenFileDialog())
            {
                o.Filter = "Dokument programu Excel|*.xlsx|Dokument programu Excel 97-2003|*.xls|Plik CSV|*.csv";
                o.Multiselect = false;
                o.Title = "Importowanie towarów";
                // Any result other than Cancel continues with the chosen file.
                if (o.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
                {
                    string ext = new FileInfo(o.FileName).Extension.ToLowerInvariant();
                    // The extension is compared case-insensitively; CSV files offered by the
                    // filter are not read here, so any other file is reported as unsupported.
                    if (ext == ".xls" || ext == ".xlsx")
                        using (FileStream fs = File.Open(o.FileName, FileMode.Open, FileAccess.Read))
                            using (var w = new WaitCursor())
                            {
                                // The stream is opened read-only and is closed when the using
                                // blocks end; the wait cursor stays only while the products are
                                // being saved.
                                this.SaveProductsFromXlsFile(fs);
                            }
                    else
                        this.showMessage.ShowWarning("Nieobsługiwany format pliku. Import obsługuje pliki programu Excel (*.xlsx, *.xls).");
                }
            }
        }

        private string GetProductMarkerId(List<CElement> markerElements, string markerName)
        {
            if (markerElements != null && markerElements.Count > 0)
            {
                // Markers are matched by Title and their Shortcut is returned, unlike kinds and
                // funds, which are matched by Shortcut.
                CElement cElement = markerElements.Where(x => x.Title == markerName).FirstOrDefault();

                // An unknown marker name, or a null or empty list, gives an empty string instead
                // of an error.
                if (cElement == null)
                    return "";

                return cElement.Shortcut;
            }

            return "";
        }
        private int GetProductKindId(List<ProductKind> productKinds, string kindName)
        {
            if (productKinds != null && productKinds.Count > 0)
            {
                // Matching is exact and case-sensitive on Shortcut.
                ProductKind pk = productKinds.Where(x => x.Shortcut == kindName).FirstOrDefault();

                // An unknown kind name, or a null or empty list, falls back to kind id 3200.
                if (pk == null)
                    return 3200;

                return pk.Id;
            }

            return 3200;
        }
        private int GetProductCatalogId(string catalogName)
        {
            object returnValue;

            // A new connection is opened for each call, so each catalog lookup costs one database
            // round trip.
            using (SqlConnection connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand("SELECT id FROM HM.ProductCatalog WHERE Name = @catalogName", connection);
                command.Parameters.AddWithValue("@catalogName", catalogName);

                // ExecuteScalar returns the first column of the first row, so when several
                // catalogs share a name the first one the server returns is used; when no row
                // matches it returns null.
                returnValue = command.ExecuteScalar();
            }

            // A catalog name with no matching row falls back to id 2200.
            if (returnValue == null)
                return 2200;

            // Unboxing with (int) requires the id column to come back as an int.
            return (int)returnValue;
        }

        public int GetAgriculturalPromotionFundId(List<CElement> agriculturalPromotionFundElements, string agriculturalPromotionFundName)
        {
            if (agriculturalPromotionFundElements != null && agriculturalPromotionFundElements.Count > 0)
            {
                // The fund is matched by Shortcut; the first match wins.
                CElement agriculturalPromotionFundElement = agriculturalPromotionFundElements.Where(x => x.Shortcut == agriculturalPromotionFundName).FirstOrDefault();

                if (agriculturalPromotionFundElement == null)
                    return 0;

                // The element is assigned to a _CDataTargetFasade so its Id.IntId can be read.
                _CDataTargetFasade data = agriculturalPromotionFundElement;

                return data.Id.IntId;
            }

            // 0 is returned when the list is null or empty or no shortcut matches.
            return 0;
        }

        public void SetDefaultUnitOfMeasure(Product product, string unitOfMeasure)
		{
            // Sets the product's own unit, its type and a single default unit entry with
            // multiplier 1.
            product.CustomMeasureUnit.Value = unitOfMeasure;

            product.TypeMeasureUnit.Value = "Ewidencyjna";

            UnitOfMeasure uom = product.UnitsOfMeasure.AddNew<UnitOfMeasure>();
            uom.Unit.Value = unitOfMeasure;
            uom.Name.Value = "Ewidencyjna";
            uom.Multiplier.Value = 1;
            // Id -1 marks the entry that SetUnitOfMeasure later looks for, so this method must run
            // before SetUnitOfMeasure.
            uom.Id.Value = -1;
            uom.UnitId.Value = "00000000-0000-0000-0000-000000000000";
            uom.IsDefault.Value = true;
        }

        public bool SetUnitOfMeasure(Product product, List<Sage.PL.HandelBusinessLayer.Entities.UnitOfMeasure> allUnits, string unitOfMeasure)
		{
            bool checkUnitOfMeasure = false;

            // An empty or null unit changes nothing and counts as valid.
            if(!string.IsNullOrEmpty(unitOfMeasure))
			{
                // allUnits must be non-null whenever a unit is given, because foreach over null
                // throws.
                foreach (Sage.PL.HandelBusinessLayer.Entities.UnitOfMeasure unit in allUnits)
				{
                    if(unit.Shortcut == unitOfMeasure)
					{
                        checkUnitOfMeasure = true;
                        break;
					}
				}

                // The unit is written even when no shortcut matched, so a false result still
                // leaves the product changed; for example an unknown "X" sets CustomMeasureUnit to
                // "X" and returns false.
                product.CustomMeasureUnit.Value = unitOfMeasure;

                foreach (var item in product.UnitsOfMeasure.GetItems<UnitOfMeasure>())
				{
                    // Only the first entry with Id -1, the one added by SetDefaultUnitOfMeasure,
                    // gets the new unit.
                    if(item.Id.Value == -1)
					{
                        item.Unit.Value = unitOfMeasure;
                        break;
					}
				}
            }
            else
			{
                checkUnitOfMeasure = true;
			}

            return checkUnitOfMeasure;
		}

        public bool SetCurrency(int currencyField, Product product, List<Sage.PL.HandelBusinessLayer.Entities.Currency> allCurrencies, string currencyName)
        {
            bool checkCurrency = false;

            // Same pattern as SetUnitOfMeasure: an empty name counts as valid, and a non-empty
            // name is written even if no currency matches.
            if (!string.IsNullOrEmpty(currencyName))
            {
                foreach (Sage.PL.HandelBusinessLayer.Entities.Currency currency in allCurrencies)
                {
                    if (currency.Shortcut == currencyName)
                    {
                        checkCurrency = true;
                        break;
                    }
                }

                // currencyField 1 sets the base price currency and 2 sets the purchase currency;
                // any other value writes nothing but still returns the match result.
                if(currencyField == 1)
				{
                    product.BasePriceCurrency.Value = currencyName;
                }
                else if(currencyField == 2)
				{
                    product.BuyCurrency.Value = currencyName;
                }
            }
            else
            {
                checkCurrency = true;
            }

            return checkCurrency;
        }
    }
}
