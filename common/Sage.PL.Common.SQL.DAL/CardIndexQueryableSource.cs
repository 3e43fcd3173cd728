using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Lorvomex.Common.StructTree.Struct;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Rows of a card index read from its SQL view, with the columns of the list layout saved for
    /// it (or of its default layout) beside the properties of TDto.
    /// </summary>
    public abstract class CardIndexQueryableSource<TDto> : ICardIndexQueryableSource<TDto>
    {
        private const string DefaultSchema = "HM";

        protected readonly IDynamicDataRepository dynamicDataRepository;
        protected readonly IColumnDescriptionNavigator columnDescriptionNavigator;
        protected readonly ICardIndexFeaturesSwitch cardIndexFeaturesSwitch;
        protected readonly List<ColumnDescriptionDTO> columnsDescriptions = new List<ColumnDescriptionDTO>();
        protected readonly GridDescriptionDTO gridDescription;
        private readonly Guid cardIndexID;
        private readonly Guid defaultCardIndexID;
        private readonly string dataSourceSchema;
        private string filterString;

        protected CardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator, ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            string cardIndexViewName, Guid cardIndexID, Guid defaultCardIndexID, string dataSourceSchema = null)
        {
            this.dynamicDataRepository = dynamicDataRepository;
            this.columnDescriptionNavigator = columnDescriptionNavigator;
            this.cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
            this.cardIndexID = cardIndexID;
            this.defaultCardIndexID = defaultCardIndexID;
            this.dataSourceSchema = dataSourceSchema ?? DefaultSchema;
            gridDescription = new GridDescriptionDTO { TableName = cardIndexViewName };
        }

        /// <summary>The rows of the view, read (again on every get) with the layout's columns.</summary>
        public virtual IQueryable Query
        {
            get
            {
                columnsDescriptions.Clear();
                columnsDescriptions.AddRange(columnDescriptionNavigator.GetColumnsDescriptions(cardIndexID, defaultCardIndexID)
                    ?? Enumerable.Empty<ColumnDescriptionDTO>());
                PrepareColumnsDescriptions();
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.Initialize(gridDescription.TableName, dataSourceSchema, null,
                    columnsDescriptions.ToArray(), typeof(TDto));
                return dynamicDataRepository.GetDataQueryable();
            }
        }

        public string FilterString
        {
            get { return filterString; }
            set
            {
                filterString = value;
                OnFilterStringChanged();
            }
        }

        public event EventHandler QueryChanged;

        /// <summary>Lets a source add the columns its Query needs beside the layout's.</summary>
        protected virtual void PrepareColumnsDescriptions()
        {
        }

        public virtual void OnFilterStringChanged()
        {
        }

        protected void FireQueryChanged()
        {
            QueryChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// One column per element (dimension) of the additional-fields classification: the field
        /// is the element's shortcut and the header its title.
        /// </summary>
        public static IEnumerable<ColumnDescriptionDTO> GetDimensionsColumnDescriptions(Guid classificationDefinitionGuid)
        {
            CResult.Verify(FElements.GetElements(new CIdentifier(classificationDefinitionGuid), true,
                out DREnumerable<CElement> elements));
            return elements.Select(e => new ColumnDescriptionDTO
            {
                FieldName = e.Shortcut,
                FieldType = typeof(string),
                FieldTypeName = typeof(string).AssemblyQualifiedName,
                HeaderText = e.Title
            }).ToList();
        }
    }
}
