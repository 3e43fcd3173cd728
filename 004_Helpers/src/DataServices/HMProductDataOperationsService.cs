/*
 * Supplies the product form's operations, decides whether each one may run, and runs it. The
 * operation lists come from the base class's GetCachedOperations, which this class fills by
 * overriding LoadCachedOperations with the default toolbar entries and then the extension
 * commands. CanExecuteOperation and ExecuteOperation both read the product id from the "Id"
 * parameter and route by operation name. Availability combines the unsaved-edit flag, the product
 * type read from the form data, and per-product checks made through Module1. An operation name
 * missing from the path's list makes CanExecuteOperation throw.
 */
namespace DataServices
{
    using Sage.PL.Common.Metadata.API.Tools;
    using Helpers;
    using Sage.PL.Common.Metadata.API.DTO;
    using Sage.PL.Common.Metadata.API.Extensions;
    using Sage.PL.Common.Metadata.API.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.ExceptionServices;
    using Microsoft.Win32.SafeHandles;
    using Sage.PL.Common.Metadata.API.Services;
    using Sage.PL.Users.Interfaces.Services;
    using Sage.PL.Common.Metadata.API.Enums;

    public class HMProductDataOperationsService : HMFormHelper, IDataOperationsService, IDisposable
    {
        /// <summary>
        /// Used only in CanExecuteOperation, to read Product/Type from the form data.
        /// </summary>
        private IDataToValuesService _DataToValuesService;
        /// <summary>
        /// Its UseDataMetadataXMLPreview flag decides whether the record operation and the
        /// separator before it are added.
        /// </summary>
        private IAppSettingsProvider _AppSettingsProvider;
        #region Operations
        /// <summary>
        /// Each value is both the name given to the menu entry and the name matched in
        /// CanExecuteOperation and ExecuteOperation, so changing a value changes every one of those
        /// places at once.
        /// </summary>
        private String OperationProductIndividualDiscounts = "OperationProductIndividualDiscounts";
        private String OperationProductAmountDiscounts = "OperationProductAmountDiscounts";
        private String OperationProductMinMaxStock = "OperationProductMinMaxStock";
        private String OperationProductForeignCodes = "OperationProductForeignCodes";
        private String OperationProductSuppliers = "OperationProductSuppliers";
        private String OperationProductDelivery = "OperationProductDelivery";
        private String OperationProductReservations = "OperationProductReservations";
        private String OperationProductRecipies = "OperationProductRecipies";
        private String OperationProductOrders = "OperationProductOrders";
        private String OperationProductReference = "OperationProductReference";
        private String OperationProductFormulaReference = "OperationProductFormulaReference";
        private String OperationProductStocks = "OperationProductStocks";
        private String OperationProductRecord = "OperationProductRecord";
        #endregion

        /// <summary>
        /// Keeps both services for later calls and passes the login service on to the base form
        /// helper.
        /// </summary>
        public HMProductDataOperationsService(IDataToValuesService dataToValuesService, IAppSettingsProvider appSettingsProvide, ILoginService loginService)
            : base(loginService)
        {
            _DataToValuesService = dataToValuesService;
            _AppSettingsProvider = appSettingsProvide;
        }

        #region IDataOperationsService

        public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A product counts as present only when Id is above zero, so a missing Id or an Id of
            // 0 disables report and extension operations below.
            var hasProduct = false;
            var productId = 0;
            if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("Id"))
            {
                // The parameter must hold a boxed int; any other boxed type makes this unboxing
                // cast throw.
                productId = (int)operationArgs.OperationParams["Id"];
                hasProduct = (productId > 0);
            }

            // Without an IsEdited flag every operation starts disabled; with it, operations start
            // enabled only while the form holds no unsaved edits.
            var canExecute = false;
            if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("IsEdited"))
            {
                canExecute = !(bool)operationArgs.OperationParams["IsEdited"];
            }
            
            
            // A null result skips the type filter entirely.
            var type = _DataToValuesService.GetValueByXPath(operationArgs.Data, new object[] { "Product", "Type" }.JoinWithRoot(), null);
            if (type != null)
            {
                // int.Parse throws if the stored type is not an integer string.
                var _type = int.Parse(type.ToString());
                switch (_type)
                {
                    case 1: //(TOWAR_Uklad_Opakowaniowy)
                    case 2: //(TOWAR_USLUGA)
                    case 3: //(TOWAR_Opakowanie_Zestawu   )
                        // For types 1 to 3 the names in this list are disabled; types 2 and 3 each
                        // add one more name, and type 2 then adds four more.
                        var UserOperations = new List<string>()
                        {
                            OperationProductMinMaxStock,
                            OperationProductSuppliers,
                            OperationProductDelivery,
                            OperationProductReservations,
                            OperationProductRecipies,
                            OperationProductOrders,

                            "Zestawienia~/!Obroty &magazynowe ...",                            
                            "Zestawienia~/!Hist&oria towaru - dostawy ...",
                            "Zestawienia~/!&Historia towaru - dokumenty...",                            
                            "Zestawienia~/!Zestawienia _wszystkie",
                            "Zestawienia~/!&Stany magazynowe ..."
                        };
                        if (_type == 2 || _type == 3)
                        {
                            UserOperations.Add("Zestawienia~/!&Zakup towaru za okres ...");
                        }
                        if (_type == 2)
                        {
                            UserOperations.Add(OperationProductAmountDiscounts);
                            UserOperations.Add(OperationProductIndividualDiscounts);
                            UserOperations.Add("ProductSummary");
                            UserOperations.Add("Zestawienia~/!S&przedaż towaru za okres ...");
                        }

                        // Example: type 2, IsEdited false and OperationProductAmountDiscounts.
                        // canExecute starts true, the name is found in the list, and canExecute
                        // becomes false unless a later branch assigns it again.
                        foreach (String user_operation in UserOperations)
                        {
                            if (user_operation == operationArgs.OperationName)
                            {
                                canExecute = false;
                                break;
                            }
                        }

                        break;
                }
            }

            // These two branches assign canExecute outright, so for report and extension
            // operations the edit flag and the type filter above no longer count. Only the
            // product's presence decides, plus the extension check for extension operations.
            if (IsReportOperation(operationArgs.OperationName))
            {
                canExecute = hasProduct;
            }
            else if (IsExtensionOperation(operationArgs.OperationName))
            {
                canExecute = hasProduct && CanExecuteExtensionOperation(operationArgs.DataXPath, operationArgs.OperationName, (uint)productId);
            }
            // operacje towaru
            else if (operationArgs.OperationName.Equals(OperationProductReference))
            {
                // odwolanie do towaru - tylko dla elementów
                if (canExecute)
                {
                    // Runs only when the operation is still enabled, so it can only narrow the
                    // result; a non-zero return from Module1 keeps it enabled.
                    canExecute = Module1.CzyTowarJestElementem((uint)productId) != 0;
                }
            }
            else if (operationArgs.OperationName.Equals(OperationProductFormulaReference))
            {
                // odwolanie do receptury - tylko dla składników
                if (canExecute)
                {
                    // Same narrowing as the element check above, here for recipe components.
                    canExecute = Module1.CzyTowarJestSkladnikiemReceptury((uint)productId) != 0;
                }
            }
            
            // The requested name must be in the operation list for this data path; otherwise the
            // method throws instead of returning false, even after canExecute has been worked out.
            foreach (var operation in this.GetCachedOperations(operationArgs.DataXPath))
            {
                if (operation.OperationName.Equals(operationArgs.OperationName))
                {
                    return new OperationResult(operationArgs, canExecute);
                }
            }
            throw new Exception("Operacja nie jest zaimplementowana");
        }

        public virtual IList<DataOperation> GetOperations(string dataName)
        {
            // Returns the base class's cached list for the given path.
            return GetCachedOperations(dataName);
        }

        public virtual DataOperation GetOperation(string dataXPath, string operationName)
        {
            // Names that CRUDOperations.IsCRUD recognises return null without searching the list.
            if (CRUDOperations.IsCRUD(operationName))
                return null;

            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        private static List<string> _DataXPaths = null;
        /// <summary>
        /// The two data paths this service serves are the product root and its WarehouseStocks
        /// child. The list is built on the first read and then shared by every instance.
        /// </summary>
        public static List<string> DataXPaths
        {
            get
            {
                if (_DataXPaths == null)
                {
                    _DataXPaths = new List<string>();
                    _DataXPaths.Add(new object[] { "Product" }.JoinWithRoot());
                    _DataXPaths.Add(new object[] { "Product", "WarehouseStocks" }.JoinWithRoot());
                }
                return _DataXPaths;
            }
        }
        #endregion


        /// <summary>
        /// The product form's operations: the default ones, then the extension commands.
        /// </summary>
        protected override void LoadCachedOperations(string dataXPath, List<DataOperation> operations)
        {
            LoadDefaultProductOperations(dataXPath, operations);
            LoadExtensionOperations(dataXPath, operations);
        }

        /// <summary>
        /// Hands the chosen operation to its routine with the product id from the "Id" parameter;
        /// an operation this service does not run gives an unsuccessful result.
        /// </summary>
        public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var productId = 0u;
            if (operationArgs.OperationParams != null && operationArgs.OperationParams.ContainsKey("Id"))
            {
                // A missing Id leaves 0. A present Id must be a boxed int, which is then converted
                // to uint for the Module1 routines.
                productId = (uint)(int)operationArgs.OperationParams["Id"];
            }
            var name = operationArgs.OperationName;
            // Extension operations are matched first, so an extension name never reaches the fixed
            // routines below.
            if (IsExtensionOperation(name))
                ExecuteExtensionOperation(operationArgs.DataXPath, name, productId);
            else if (name == OperationProductIndividualDiscounts)
                ExecuteIndividualDiscounts(productId);
            else if (name == OperationProductAmountDiscounts)
                ExecuteAmountDiscounts(productId);
            else if (name == OperationProductMinMaxStock)
                ExecuteProductMinMaxStock(productId);
            else if (name == OperationProductForeignCodes)
                ExecuteForeignCodes(productId);
            else if (name == OperationProductSuppliers)
                ExecuteProductSuppliers(productId);
            else if (name == OperationProductDelivery)
                ExecuteProductDelivery(productId);
            else if (name == OperationProductReservations)
                ExecuteProductReservations(productId);
            else if (name == OperationProductRecipies)
                ExecuteProductRecipies(productId);
            else if (name == OperationProductOrders)
                ExecuteProductOrders(productId);
            else if (name == OperationProductReference)
                ExecuteProductReference(productId);
            else if (name == OperationProductFormulaReference)
                ExecuteProductFormulaReference(productId);
            else if (name == OperationProductRecord)
                ShowRecordForm(productId);
            else
                return new OperationResult(operationArgs, false);
            // Success only means that a routine was called; the routines return nothing that could
            // be checked.
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Adds the fixed menu entries in order; callers such as LoadCachedOperations append
        /// extension operations after them.
        /// </summary>
        protected void LoadDefaultProductOperations(string dataXPath, List<DataOperation> operations)
        {
            // The Informacje entry sits directly in this toolbar group with DisplayOrder 5, while
            // the rest go into the MainOperations subgroup built from it.
            var formToolbar = new String[2] { "Form", "Toolbar" }.Join();
            operations.Add(new UIDataOperationExt(dataXPath, MetadataConstHelper.MainOperations, "Informacje", "InfoIconInfoBrush", formToolbar, MetadataConstHelper.Tags, "", "Informacje") { DisplayOrder = 5 });

            var group = new String[2] { formToolbar, MetadataConstHelper.MainOperations }.Join();
            // upusty i ilości 
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductIndividualDiscounts, "Upusty indywidualne...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductAmountDiscounts, "Upusty ilościowe...", "", group, MetadataConstHelper.Tags));
            // operacje towaru
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductMinMaxStock, "Stany minimalne i maksymalne...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductForeignCodes, "Kody obce...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductSuppliers, "Dostawcy towaru...", "", group, MetadataConstHelper.Tags));
            var separator = "";
            // Entries with the empty separator name and caption "-" split the list into groups.
            // Their empty name matches none of the fixed operations in ExecuteOperation.
            operations.Add(new UIDataOperationExt(dataXPath, separator, "-", separator, group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductDelivery, "Dostawy towaru...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductReservations, "Rezerwacje towaru...", "", group, MetadataConstHelper.Tags));
            separator = "";
            operations.Add(new UIDataOperationExt(dataXPath, separator, "-", separator, group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductRecipies, "Receptury towaru...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductOrders, "Zlecenia na towar...", "", group, MetadataConstHelper.Tags));
            separator = "";
            operations.Add(new UIDataOperationExt(dataXPath, separator, "-", separator, group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductReference, "Element innych towarów...", "", group, MetadataConstHelper.Tags));
            operations.Add(new UIDataOperationExt(dataXPath, OperationProductFormulaReference, "Element receptur...", "", group, MetadataConstHelper.Tags));
            // The separator and the record entry appear only when the setting is exactly true.
            if (_AppSettingsProvider.UseDataMetadataXMLPreview == true)
            {
                // operacje testowe
                separator = "";
                operations.Add(new UIDataOperationExt(dataXPath, separator, "-", separator, group, MetadataConstHelper.Tags));
                operations.Add(new UIDataOperationExt(dataXPath, OperationProductRecord, "Rekord...", "", group, MetadataConstHelper.Tags, "", "Rekord towaru"));
            }
        }

        #region Operacje
        /// <summary>
        /// Each routine below passes the product id straight to a single Module1 call, with the
        /// fixed extra arguments as they stand.
        /// </summary>
        protected void ExecuteProductReservations(uint dwId)
        {
            Module1.FmKartotekaRZ(dwId, 0, 0);
        }

        protected void ExecuteProductDelivery(uint dwId)
        {
            Module1.FmKartotekaDW(dwId);
        }

        protected void ExecuteIndividualDiscounts(uint dwId)
        {
            Module1.InfoTwUpustX(dwId);
        }

        protected void ExecuteAmountDiscounts(uint dwId)
        {
            Module1.InfoTwUpIlX(dwId);
        }

        protected void ExecuteForeignCodes(uint dwId)
        {
            Module1.KodyObceTWX(dwId);
        }

        protected void ExecuteProductOrders(uint dwId)
        {
            Module1.FmKartotekaZL(dwId, 0);
        }

        protected void ExecuteProductSuppliers(uint dwId)
        {
            Module1.InfoDosTw(dwId);
        }

        protected void ExecuteProductMinMaxStock(uint dwId)
        {
            Module1.InfoTwStanyMinMaxX(dwId);
        }

        protected void ExecuteProductRecipies(uint dwId)
        {
            Module1.FmOknoRecepturyTW(dwId);
        }

        protected void ExecuteProductReference(uint dwId)
        {
            // Repeats the check that CanExecuteOperation makes, so a direct call for a product
            // that is not an element does nothing.
            if (Module1.CzyTowarJestElementem(dwId) != 0)
            {
                Module1.FmKartotekaTW(dwId, 1);
            }
        }

        protected void ExecuteProductFormulaReference(uint dwId)
        {
            // Repeats the recipe-component check, so a direct call for any other product does
            // nothing.
            if (Module1.CzyTowarJestSkladnikiemReceptury(dwId) != 0)
            {
                Module1.FmKartotekaTW(dwId, 0);
            }
        }

        protected void ShowRecordForm(uint dwId)
        {
            // Forwards the product id to Module1.Rekord together with the fixed first argument.
            Module1.Rekord(22, dwId);
        }

        /// <summary>
        /// The context-menu and info-menu hooks ignore dataXPath and pass the extension key and
        /// product id to Module1; the UI variants return Module1's bool.
        /// </summary>
        protected override bool CommandUIExtensionContextMenu(string dataXPath, int key, uint id)
        {
            return Module1.WPFProductCommandUI(key, id);
        }

        protected override void CommandExtensionContextMenu(string dataXPath, int key, uint id)
        {
            Module1.WPFProductCommand(key, id);
        }
        #endregion

        /// <summary>
        /// Info-menu counterpart of the context-menu command above, with the same forwarding.
        /// </summary>
        protected override void CommandExtensionInfoMenu(string dataXPath, int key, uint id)
        {
            Module1.WPFProductInfoCommand(key, id);
        }
        
        protected override bool CommandUIExtensionInfoMenu(string dataXPath, int key, uint id)
        {
            return Module1.WPFProductInfoCommandUI(key, id);
        }

        /// <summary>
        /// With disposing true the managed step runs, and it runs the unmanaged step too; with
        /// false only the unmanaged step runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        private void DisposeManaged()
        {
            this.DisposeUnmanaged();
        }

        private void DisposeUnmanaged()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            // Called after disposing so that the runtime skips finalizing this object.
            GC.SuppressFinalize(this);
        }
    }
}
