using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Company.Interfaces.Services;
using Sage.PL.Handel.BusinessLayer.DTO.Report;
using Sage.PL.Handel.Dal;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.WorkParameters;
using Sage.PL.Handel.Interfaces.Services.Documents;

namespace Sage.PL.Handel.ApplicationLayer.Services.Reports
{
    /// <summary>
    /// Common part of the printout data of documents: the additional fields of the document and its
    /// lines, the company data, the product line, and the copying of line data and field values into
    /// the printout objects.
    /// </summary>
    public abstract class DocumentDataSourceService
    {
        private readonly IDynamicColumnService dynamicColumnService;
        private readonly ICompanyDataService companyDataService;
        private readonly IAdditionalFieldsRepository additionalFieldsRepository;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IWorkParametersRepository workParametersRepository;

        protected DocumentDataSourceService(
            IDynamicColumnService dynamicColumnService,
            ICompanyDataService companyDataService,
            IAdditionalFieldsRepository additionalFieldsRepository,
            ITradeDbContextFactory tradeDbContextFactory,
            IWorkParametersRepository workParametersRepository)
        {
            this.dynamicColumnService = dynamicColumnService;
            this.companyDataService = companyDataService;
            this.additionalFieldsRepository = additionalFieldsRepository;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.workParametersRepository = workParametersRepository;
        }

        /// <summary>Guid of the classification of the document's line fields.</summary>
        protected abstract string DocPositionsClasificationDefinitionGuid { get; }

        /// <summary>Guid of the classification of the document's fields.</summary>
        protected abstract string DocDefinitionGuid { get; }

        protected IList<AdditionalField> GetDocumentDynamicProperties()
        {
            return additionalFieldsRepository.GetFields(new Guid(DocDefinitionGuid), true).ToList();
        }

        protected IList<AdditionalField> GetPositionDynamicProperties()
        {
            return additionalFieldsRepository.GetFields(new Guid(DocPositionsClasificationDefinitionGuid), true).ToList();
        }

        /// <summary>Version of this program, printed on the document.</summary>
        protected string GetProductVersion()
        {
            return typeof(DocumentDataSourceService).Assembly.GetName().Version.ToString();
        }

        protected void AssignCompanyData(dynamic documentExtendedInstance)
        {
            documentExtendedInstance.CompanyDtoForReport = companyDataService.GetCompanyDataForReport() ?? new CompanyDtoForReport();
        }

        /// <summary>The product line (edition) the program runs as.</summary>
        protected void AssignProductLine(dynamic documentExtendedInstance)
        {
            ((IDictionary<string, object>)documentExtendedInstance)["ProductLine"] = typeof(DocumentDataSourceService).Assembly.GetName().Name;
        }

        /// <summary>Copies the document's additional field values onto the root object.</summary>
        protected void AssignDataToDocumentExtended(int documentId, dynamic documentExtendedInstance, IDictionary<string, object> additionalFieldsData)
        {
            IDictionary<string, object> members = documentExtendedInstance;
            foreach (var pair in additionalFieldsData ?? new Dictionary<string, object>())
            {
                members[pair.Key] = pair.Value;
            }
        }

        /// <summary>Copies each line's data and its additional field values onto the line objects, in order.</summary>
        protected void AssignDataToPositionProperties(dynamic positionExtendedListInstance, Guid positionsClasificationGuid, List<PositionDtoForReport> positions, int? documentId)
        {
            IList<object> instances = positionExtendedListInstance;
            var fieldsValues = documentId.HasValue
                ? additionalFieldsRepository.GetPositionsFieldsValues(positionsClasificationGuid, documentId.Value)
                : new Dictionary<int, Dictionary<string, object>>();
            for (var i = 0; i < instances.Count && i < positions.Count; i++)
            {
                var members = (IDictionary<string, object>)instances[i];
                var position = positions[i];
                foreach (var property in typeof(PositionDtoForReport).GetProperties())
                {
                    members[property.Name] = property.GetValue(position, null);
                }
                Dictionary<string, object> values;
                if (position.Id.HasValue && fieldsValues.TryGetValue(position.Id.Value, out values))
                {
                    foreach (var pair in values)
                    {
                        members[pair.Key] = pair.Value;
                    }
                }
            }
        }
    }
}
