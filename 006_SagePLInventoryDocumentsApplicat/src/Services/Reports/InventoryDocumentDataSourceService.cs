namespace Sage.PL.InventoryDocuments.ApplicationLayer.Services.Reports
{
    using System;
    using System.Linq;
    using AutoMapper;
    using InventoryDocumentRootDtoForReport =
    Sage.PL.Handel.BusinessLayer.DTO.Report.InventoryDocumentRootDtoForReport;
    using PositionDtoForReport = Sage.PL.Handel.BusinessLayer.DTO.Report.PositionDtoForReport;
    using Sage.PL.Handel.ApplicationLayer.Interfaces.Reports;
    using Sage.PL.Handel.ApplicationLayer.Services.Reports;
    using Sage.PL.Handel.BusinessLayer.DTO.Report;
    using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
    using Sage.PL.Handel.Core.Interfaces.Services.Documents;
    using Sage.PL.Handel.Dal;
    using Sage.PL.Handel.Interfaces.Consts;
    using Sage.PL.Handel.Interfaces.DBO.Documents;
    using Sage.PL.Handel.Interfaces.Repositories;
    using Sage.PL.Handel.Interfaces.Repositories.Inventories;
    using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
    using Sage.PL.Handel.Interfaces.Services.Documents;
    using Sage.PL.Users.Interfaces.Services;
    using Sage.PL.Company.Interfaces.Services;

    /// <summary>
    /// Provider for inventories documents data for report.
    /// </summary>
    public class InventoryDocumentDataSourceService : DocumentDataSourceService, IInventoryDocumentDataSourceService
    {
        #region Filds

        /// <summary>
        /// Generator of data for report.
        /// </summary>
        private readonly IPrintReportObjectsGenerator<InventoryDocumentRootDtoForReport, PositionDtoForReport> generator;

        /// <summary>
        /// Services for current document.
        /// </summary>
        private readonly IInventoryDocumentsRepository inventoryDocumentRepository;

        /// <summary>
        /// Service for changing user and gets interface.
        /// </summary>
        private readonly Users.Interfaces.Services.ILoginService loginService;

        /// <summary>
        /// Users service used to get user first and last name.
        /// </summary>
        private readonly IUsersService userService;

        /// <summary>
        /// Document notices service.
        /// </summary>
        private readonly IDocumentNoticesService noticesService;

        /// <summary>
        /// Repository used to gets inventory data.
        /// </summary>
        private readonly IInventoryRepository inventoryRepository;

        /// <summary>
        /// Repository used to gets inventory document additional fields and value.
        /// </summary>
        private readonly IAdditionalFieldsRepository additionalFieldsRepository;

        /// <summary>
        /// Id of current document.
        /// </summary>
        private int? documentId;

        /// <summary>
        /// Inventory document.
        /// </summary>
        private InventoryDocumentDBO inventoryDocument;

        /// <summary>
        /// Additional dat for report.
        /// </summary>
        private AdditionalDataForInventoryDocumentReport additionalReportData;

        #endregion Filds

        #region Properties

        /// <summary>
        /// Gets som guid.
        /// </summary>
        protected override string DocPositionsClasificationDefinitionGuid => Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationDefinitionGuid.ToString();

        /// <summary>
        /// Gets sommme guid.
        /// </summary>
        protected override string DocDefinitionGuid => Clasifications.InventoryDocumentsAdditonalFieldsClasificationDefinitionGuid.ToString();

        #endregion Proeprties

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryDocumentDataSourceService"/> class.
        /// </summary>
        /// <param name="generator">Generator of data for report.</param>
        /// <param name="inventoryDocumentRepository">Document service.</param>
        /// <param name="dynamicColumnService">Dynamic column service.</param>
        /// <param name="companyDataService">Company data service.</param>
        /// <param name="loginService">Users service login service.</param>
        /// <param name="userService">Users service.</param>
        /// <param name="noticesService">Document notice service.</param>
        /// <param name="inventoryRepository">Repository used to gets inventory data.</param>
        /// <param name="additionalFieldsRepository">Repository used to gets additional fields data.</param>
        /// <param name="tradeDbContextFactory">Handel context service.</param>
        /// <param name="workParametersRepository">Work parameter service.</param>
        public InventoryDocumentDataSourceService(
            IPrintReportObjectsGenerator<InventoryDocumentRootDtoForReport, PositionDtoForReport> generator,
            IInventoryDocumentsRepository inventoryDocumentRepository,
            IDynamicColumnService dynamicColumnService,
            ICompanyDataService companyDataService,
            Users.Interfaces.Services.ILoginService loginService,
            IUsersService userService,
            IDocumentNoticesService noticesService,
            IInventoryRepository inventoryRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            ITradeDbContextFactory tradeDbContextFactory,
            IWorkParametersRepository workParametersRepository)
            : base(dynamicColumnService, companyDataService, additionalFieldsRepository, tradeDbContextFactory, workParametersRepository)
        {
            this.generator = generator;
            this.inventoryDocumentRepository = inventoryDocumentRepository;
            this.loginService = loginService;
            this.userService = userService;
            this.noticesService = noticesService;
            this.inventoryRepository = inventoryRepository;
            this.additionalFieldsRepository = additionalFieldsRepository;
        }

        #endregion Initialization

        #region Methods

        /// <summary>
        /// Gets empty document datasource for report designer.
        /// </summary>
        /// <returns>
        /// Document datasource.
        /// </returns>
        public object GetInventoryDocumentReportDataSource()
        {
            // State left from an earlier call with a real document would otherwise make the
            // designer datasource show that document's data, since the callbacks check documentId.
            this.ClearData();
            // A single position row is requested so the designer has one placeholder position to
            // lay out.
            return this.generator.GetDocumentDataSource(
               this.GetDocumentDynamicProperties(),
               this.GetPositionDynamicProperties(),
               this.AssignDataToOrderDocumentProperties,
               this.AssignDataToPositionProperties,
               1);
        }

        /// <summary>
        /// Clares propertis.
        /// </summary>
        private void ClearData()
        {
            this.documentId = null;
            this.inventoryDocument = null;
            this.additionalReportData = null;
        }

        /// <summary>
        /// Gets data for order document.
        /// </summary>
        /// <param name="docId">Id of document.</param>
        /// <param name="addReportData">Report data about ppositions.</param>
        /// <returns>Document datasource.</returns>
        public object GetInventoryDocumentReportDataSource(int docId, dynamic addReportData)
        {
            // The document must be loaded before the generator runs, because the position count
            // below and both callbacks read inventoryDocument.
            this.AssignData(docId, addReportData);
            return this.generator.GetDocumentDataSource(
                this.GetDocumentDynamicProperties(),
                this.GetPositionDynamicProperties(),
                this.AssignDataToOrderDocumentProperties,
                this.AssignDataToPositionProperties,
                this.inventoryDocument.Positions != null && this.inventoryDocument.Positions.Any() ? this.inventoryDocument.Positions.Count() : 0);
        }

        /// <summary>
        /// Assigns data.
        /// </summary>
        /// <param name="docId">Document id.</param>
        /// <param name="addReportData">Report data.</param>
        private void AssignData(int docId, dynamic addReportData)
        {
            this.documentId = docId;
            // The dynamic argument is cast directly, so an object of any other type throws at
            // runtime; a null argument is stored as null.
            this.additionalReportData = (AdditionalDataForInventoryDocumentReport)addReportData;
            // The repository result is used without a null check, so an unknown id fails later
            // when Positions or fields are read.
            this.inventoryDocument = this.inventoryDocumentRepository.Get(docId);
        }

        /// <summary>
        /// Assigns data to order document.
        /// </summary>
        /// <param name="documentExtendedInstance">Document datasource.</param>
        private void AssignDataToOrderDocumentProperties(dynamic documentExtendedInstance)
        {
            // documentId is null only after ClearData, which the parameterless
            // GetInventoryDocumentReportDataSource calls, so this branch serves the report
            // designer and fills empty placeholder objects instead of querying any repository.
            if (!this.documentId.HasValue) // Only for designer
            {
                documentExtendedInstance.InventoryDocumentDtoForReport = new InventoryDocumentDtoForReport();
                documentExtendedInstance.CompanyDtoForReport = new CompanyDtoForReport();
                documentExtendedInstance.Buyer = new ContractorDtoForReport();
                return;
            }

            // The net value is made non-negative before mapping, so the printed document shows the
            // magnitude even when the stored value is negative, for example -150.00 prints as
            // 150.00; this also changes the cached inventoryDocument instance itself.
            this.inventoryDocument.ValueNet = Math.Abs(this.inventoryDocument.ValueNet);
            documentExtendedInstance.InventoryDocumentDtoForReport = Mapper.Map<InventoryDocumentDBO, InventoryDocumentDtoForReport>(this.inventoryDocument);
            documentExtendedInstance.InventoryDocumentDtoForReport.ProductVersion = this.GetProductVersion();
            // Company data must be assigned before AssignAdditionalData runs, because that method
            // reads CompanyDtoForReport for the fallback city and may overwrite its fields with
            // warehouse data.
            this.AssignCompanyData(documentExtendedInstance);
            this.AssignProductLine(documentExtendedInstance);
            // ContractorAddress and Contractor may both be null; a document without a contractor
            // address gets an empty buyer.
            documentExtendedInstance.Buyer = this.inventoryDocument.ContractorAddress != null
                ? Mapper.Map<DocumentContractorAddressInfoDBO, ContractorDtoForReport>(this.inventoryDocument.ContractorAddress)
                : new ContractorDtoForReport();
            documentExtendedInstance.Buyer.Name = this.inventoryDocument.ContractorAddress?.ContractorName;
            documentExtendedInstance.Buyer.Shortcut = this.inventoryDocument.Contractor?.Code;
            if (this.inventoryDocument.Contractor != null)
            {
                documentExtendedInstance.Buyer.Note = this.inventoryDocument.Contractor.Note;
            }

            // The note is requested for this document id with the fixed value 33 passed as the
            // second argument.
            var notice = this.noticesService.GetNoteForDocument(this.documentId.Value, 33);
            documentExtendedInstance.InventoryDocumentDtoForReport.NoticeForReport = notice;
            // AssignAdditionalData needs the InventoryDocumentDtoForReport mapped above and the
            // company data already assigned.
            this.AssignAdditionalData(documentExtendedInstance);
            this.AssignDataToDocumentExtended(this.documentId.Value, documentExtendedInstance);
        }

        /// <summary>
        /// Assigns additional data.
        /// </summary>
        /// <param name="documentExtendedInstance">Document datasource.</param>
        private void AssignAdditionalData(dynamic documentExtendedInstance)
        {
            if (this.inventoryDocument.InventoryId.HasValue)
            {
                var dbInventory = this.inventoryRepository.GetById(this.inventoryDocument.InventoryId.Value);

                // When the warehouse has no city set, the company city is used instead; the
                // null-conditional chain yields null if no company data was assigned.
                documentExtendedInstance.InventoryDocumentDtoForReport.InventoryCity = !string.IsNullOrEmpty(dbInventory.InventoryCity) ? 
                    dbInventory.InventoryCity : documentExtendedInstance?.CompanyDtoForReport?.City;

                documentExtendedInstance.InventoryDocumentDtoForReport.InventoryCode = dbInventory.InventoryCode;
                documentExtendedInstance.InventoryDocumentDtoForReport.InventoryName = dbInventory.InventoryName;

                // When the warehouse is flagged as the receiver for inventory document reports,
                // its name, tax number and address replace the company details on the report; the
                // city is copied as stored, even if it is empty.
                if (dbInventory.UseInInventoryDocumentReportsAsReceiver)
                {
                    // Assigning the dynamic member to a typed local makes the following
                    // assignments modify the same company object held by the datasource.
                    CompanyDtoForReport companyDtoForReport = documentExtendedInstance.CompanyDtoForReport;
                    companyDtoForReport.Name = dbInventory.Name;
                    companyDtoForReport.Nip = dbInventory.InventoryNip;
                    companyDtoForReport.Street = dbInventory.InventoryStreet;
                    companyDtoForReport.HouseNo = dbInventory.InventoryHouseNumber;
                    companyDtoForReport.ApartmentNo = dbInventory.InventoryApartmentNumber;
                    companyDtoForReport.PostalCode = dbInventory.InventoryPostalCode;
                    companyDtoForReport.City = dbInventory.InventoryCity;
                }
            }

            // The issuer is set whether or not the document is linked to a warehouse.
            documentExtendedInstance.InventoryDocumentDtoForReport.UserFullName = this.inventoryDocument.Issuer;
        }

        /// <summary>
        /// Assigns data to document extended properties.
        /// </summary>
        /// <param name="docId">Id of document.</param>
        /// <param name="documentExtendedInstance">Document datasource.</param>
        private void AssignDataToDocumentExtended(int docId, dynamic documentExtendedInstance)
        {
            // The document-level classification guid is used here, while positions use the
            // positions classification guid.
            var additionalFieldsData = this.additionalFieldsRepository.GetDocumentFieldsValues(Clasifications.InventoryDocumentsAdditonalFieldsClasificationGuid, docId);
            this.AssignDataToDocumentExtended(docId, documentExtendedInstance, additionalFieldsData);
        }

        /// <summary>
        /// Assigns data to position properties objects.
        /// </summary>
        /// <param name="positionExtendedListInstance">Extended report datasource.</param>
        private void AssignDataToPositionProperties(dynamic positionExtendedListInstance)
        {
            // In designer mode there is no document or additional report data, so positions are
            // left untouched.
            if (!this.documentId.HasValue) // Skip for designer
            {
                return;
            }

            // additionalReportData comes from the caller of the parameterised overload and must
            // not be null here, because its PositionsDtoForReport is read directly.
            this.AssignDataToPositionProperties(
                positionExtendedListInstance,
                Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationGuid,
                this.additionalReportData.PositionsDtoForReport,
                this.documentId);
        }

        #endregion Methods
    }
}
