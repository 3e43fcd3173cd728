/*
 * Keeps the lines of a document as an observable collection of line view models that are
 * themselves document parts. New lines, whether added to the collection or brought in by replacing
 * it, are tied to the document's MasterViewModel, numbered after the highest ordinal already
 * present, and given one dynamic field per additional field of the lines' classification. Both
 * additions and dirty state of the collection are watched; replacing the collection moves both
 * subscriptions and raises PositionsCollectionReplaced. Collecting walks the lines in list order
 * into one DTO, and removal goes through a command enabled only for an editable document with a
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Unity;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>
    /// The lines of a document screen: the collection, its numbering, the additional fields of the
    /// lines, removing selected lines, and loading and collecting the lines with the document.
    /// </summary>
    public abstract class DocumentPositionsViewModel<TDto, TPosition> : DocumentPartViewModel<TDto>
        where TPosition : DocumentPartViewModel<TDto>, IDocumentPositionViewModel
    {
        private ObservableCollection<TPosition> positions;
        /// <summary>
        /// Filled on first use by GetPositionsAdditionalFields and cleared on each load, so the
        /// next load asks the repository again.
        /// </summary>
        private IDictionary<string, AdditionalField> positionsAdditionalFields;

        protected DocumentPositionsViewModel()
        {
            positions = new ObservableCollection<TPosition>();
            positions.CollectionChanged += Positions_CollectionChanged;
            // Paired with UntrackIsObservableCollectionDirty in the Positions setter when the
            // collection is swapped out.
            TrackIsObservableCollectionDirty(positions);
            RemoveSelectedPositionCommand = new DelegateCommand(RemoveSelectedPositions, CanExecuteRemoveSelectedPositionCommand);
        }

        /// <summary>Raised with the old and the new collection when <see cref="Positions"/> is replaced.</summary>
        public event Action<ObservableCollection<TPosition>, ObservableCollection<TPosition>> PositionsCollectionReplaced;

        [Dependency]
        public IAdditionalFieldsRepository AdditionalFieldsRepository { get; set; }

        [Dependency]
        public IDocumentReservationManager ReservationManager { get; set; }

        /// <summary>Whether a product set with its own price is split into its elements on the document.</summary>
        public bool DecomposeSetWithPrice { get; set; }

        public ObservableCollection<TPosition> SelectedPositions { get; } = new ObservableCollection<TPosition>();

        public ICommand RemoveSelectedPositionCommand { get; }

        /// <summary>
        /// Null means no classification, so lines get an empty set of dynamic fields; subclasses
        /// override it to supply one.
        /// </summary>
        public virtual Guid? PositionsAdditionalFieldsClasificationGuid => null;

        public ObservableCollection<TPosition> Positions
        {
            get { return positions; }
            set
            {
                // The same instance keeps its subscriptions and raises no event.
                if (ReferenceEquals(positions, value))
                {
                    return;
                }
                var old = positions;
                if (old != null)
                {
                    old.CollectionChanged -= Positions_CollectionChanged;
                    UntrackIsObservableCollectionDirty(old);
                }
                // A null value becomes an empty collection, so the getter never returns null.
                positions = value ?? new ObservableCollection<TPosition>();
                // Only lines not yet tied to a document are initialized, so lines carried over
                // keep their numbers; OnInitialize repeats this for lines whose MasterViewModel is
                // still null.
                foreach (var position in positions.Where(p => p.MasterViewModel == null).ToList())
                {
                    InitializePosition(position);
                }
                positions.CollectionChanged += Positions_CollectionChanged;
                TrackIsObservableCollectionDirty(positions);
                // A missing old collection is passed as an empty one, so handlers get two non-null
                // collections.
                PositionsCollectionReplaced?.Invoke(old ?? new ObservableCollection<TPosition>(), positions);
                OnPropertyChanged(nameof(Positions));
            }
        }

        protected abstract TPosition CreatePositionViewModel();

        protected abstract TPosition CreatePositionViewModel(int productId, double count);

        /// <summary>Ties a new line to the document and gives it the next ordinal number.</summary>
        public virtual void InitializePosition(TPosition positionViewModel)
        {
            // Only numbers of zero or below are replaced, and the line itself is left out of the
            // maximum: with lines numbered 1, 2 and 5 the new one gets 6, and with no other lines
            // DefaultIfEmpty(0) gives 1. Gaps left by removed lines are not filled.
            if (positionViewModel.OrdinalNumber <= 0)
            {
                positionViewModel.OrdinalNumber = positions.Where(p => !ReferenceEquals(p, positionViewModel)).Select(p => p.OrdinalNumber).DefaultIfEmpty(0).Max() + 1;
            }
            // Lines that already carry dynamic fields keep them; the others get every field with a
            // null value.
            if (positionViewModel.DynamicFields == null)
            {
                AssignAdditionalValuesToPosition(null, positionViewModel);
            }
            positionViewModel.Initialize(MasterViewModel);
        }

        protected virtual void Positions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (TPosition position in e.NewItems)
                {
                    // Additions made before this part has a master are skipped here and picked up
                    // by OnInitialize; removals need no handling.
                    if (position.MasterViewModel == null && MasterViewModel != null)
                    {
                        InitializePosition(position);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the line's additional fields: every field of the lines' classification, with its value
        /// from <paramref name="positionAdditionalFieldsValues"/> or null.
        /// </summary>
        public void AssignAdditionalValuesToPosition(IDictionary<string, object> positionAdditionalFieldsValues, TPosition position)
        {
            // ExpandoObject implements IDictionary<string, object>, so each key set here becomes a
            // member of the dynamic object. Only the classification's keys are used: with fields A
            // and B and values {A: 1, C: 2}, the line gets {A: 1, B: null}.
            IDictionary<string, object> dynamicFields = new ExpandoObject();
            foreach (var key in GetPositionsAdditionalFields().Keys)
            {
                object value = null;
                if (positionAdditionalFieldsValues != null && positionAdditionalFieldsValues.ContainsKey(key))
                {
                    value = positionAdditionalFieldsValues[key];
                }
                dynamicFields[key] = value;
            }
            position.DynamicFields = dynamicFields;
        }

        private IDictionary<string, AdditionalField> GetPositionsAdditionalFields()
        {
            if (positionsAdditionalFields == null)
            {
                var guid = PositionsAdditionalFieldsClasificationGuid;
                // ToDictionary throws if two fields share a DimensionSymbol. Without a
                // classification or a repository, an empty dictionary is cached and used until the
                // next load clears it.
                positionsAdditionalFields = guid.HasValue && AdditionalFieldsRepository != null
                    ? AdditionalFieldsRepository.GetFields(guid.Value, true).ToDictionary(f => f.DimensionSymbol)
                    : new Dictionary<string, AdditionalField>();
            }
            return positionsAdditionalFields;
        }

        protected override void OnInitialize(IDocumentBaseViewModel<TDto> masterViewModel)
        {
            base.OnInitialize(masterViewModel);
            // Iterates over a copy of the lines still lacking a master.
            foreach (var position in positions.Where(p => p.MasterViewModel == null).ToList())
            {
                InitializePosition(position);
            }
        }

        protected override void OnLoadData(TDto dto)
        {
            base.OnLoadData(dto);
            // Clears the cache so the fields are fetched again for the newly loaded document.
            positionsAdditionalFields = null;
        }

        /// <summary>Each line writes itself into the DTO, in the order of the list.</summary>
        protected override void OnCollectData(TDto dto)
        {
            base.OnCollectData(dto);
            foreach (var position in positions)
            {
                // All lines write into the same DTO, so the list order is the order of the writes.
                position.CollectData(dto);
            }
        }

        /// <summary>Called when a product edited from the document was saved; lines of it may refresh.</summary>
        protected virtual void OnProductSavedByLinkClient(DocumentProductInfoDBO productDto)
        {
        }

        protected virtual bool CanExecuteRemoveSelectedPositionCommand()
        {
            // Disabled without a master, on a read-only document, or when nothing is selected.
            return MasterViewModel != null && !MasterViewModel.IsReadOnly && SelectedPositions.Any();
        }

        private void RemoveSelectedPositions()
        {
            // The selection is copied first, because it is cleared before the hook gets the
            // removed lines.
            var removed = SelectedPositions.ToList();
            foreach (var position in removed)
            {
                // The remaining lines keep their ordinal numbers; nothing is renumbered.
                positions.Remove(position);
            }
            SelectedPositions.Clear();
            OnPositionsRemoved(removed);
        }

        protected virtual void OnPositionsRemoved(List<TPosition> removedPositions)
        {
        }

        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
            if (positions != null)
            {
                positions.CollectionChanged -= Positions_CollectionChanged;
            }
        }
    }
}
