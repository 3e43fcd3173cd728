/*
 * Inventory-document specialisation of the generic positions list. It keeps the ValueNet total
 * current by subscribing to each position's PropertyChanged. Subscriptions are updated whenever
 * the whole collection is replaced or items are added or removed, and ValueNet is re-raised after
 * each of these. Loading from a DTO builds position view models with their additional field values
 * and the master attached. A validation policy requires at least one position once the document is
 * issued or being issued. Removing positions also drops their product reservations, except on PWM
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Unity;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DBO.Documents;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using System.Collections.Specialized;
using Sage.PL.Handel.Interfaces.Services.Reservations;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class InventoryDocumentPositionsViewModel : DocumentPositionsViewModel<IInventoryDocumentDTO, InventoryDocumentPositionViewModel>
    {
        [Dependency]
        public IShowMessage ShowMessage { get; set; }

        /// <summary>
        /// The validation policy and the collection-replacement handler are wired once, for the
        /// object's lifetime.
        /// </summary>
        public InventoryDocumentPositionsViewModel()
        {
            DecomposeSetWithPrice = true;
            RegisterValidationPolicy(PositionsListNotEmptyPolicy);
            PositionsCollectionReplaced += InventoryDocumentPositionsViewModel_PositionsCollectionReplaced;
        }

        /// <summary>
        /// Refreshes the name and default unit on every position whose ProductId matches the saved
        /// product.
        /// </summary>
        protected override void OnProductSavedByLinkClient(DocumentProductInfoDBO productDto)
        {
            foreach (InventoryDocumentPositionViewModel position in this.Positions.Where(x => x.ProductId.HasValue && x.ProductId.Value == productDto.Id))
            {
                position.ProductDescription = productDto.Name;
                position.UnitOfMeasurement = productDto.DefaultUoM;
            }
        }

        /// <summary>
        /// Handlers come off the old positions. On the new ones they are detached before attaching,
        /// so a position present in both collections is never subscribed twice. The total is then
        /// re-raised.
        /// </summary>
        void InventoryDocumentPositionsViewModel_PositionsCollectionReplaced(ObservableCollection<InventoryDocumentPositionViewModel> oldCollection, ObservableCollection<InventoryDocumentPositionViewModel> newCollection)
        {
            foreach (var oldPosition in oldCollection)
            {
                oldPosition.PropertyChanged -= Position_PropertyChanged;
            }

            foreach (var newPosition in newCollection)
            {
                var vm = (ViewModelBase)newPosition;

                vm.PropertyChanged -= Position_PropertyChanged;
                vm.PropertyChanged += Position_PropertyChanged;
            }

            this.RaiseNetValueChanged();
        }

        /// <summary>
        /// Only a change in a position's ValueNet changes the list total.
        /// </summary>
        private void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ValueNet")
            {
                this.RaiseNetValueChanged();
            }
        }

        /// <summary>
        /// Checks only the "Positions" property. It returns a MustFix error when the document is
        /// issued or going to be issued and has no positions, and an empty list otherwise.
        /// </summary>
        private List<ValidationErrorInfo> PositionsListNotEmptyPolicy(ViewModelBase viewModel, string propertyName)
        {
            var errors = new List<ValidationErrorInfo>();
            if (propertyName == "Positions")
            {
                if (MasterViewModel.IsIssued || MasterViewModel.IsGoingIssue)
                {
                    if (this.Positions.Count <= 0)
                    {
                        errors.Add(new ValidationErrorInfo { Message = "Brak pozycji towarowych w dokumencie", PropertyName = "Positions", Severity = ErrorSeverity.MustFix });
                    }
                }
            }
            return errors;
        }

        [Dependency]
        public IUoMRepository UoMRepository { get; set; }

        public override Guid? PositionsAdditionalFieldsClasificationGuid { get { return Clasifications.InventoryDocumentsPositionsAdditonalFieldsClasificationGuid; } }

        /// <summary>
        /// Each position gets its stored additional field values before being linked to the master.
        /// A null position list becomes an empty collection rather than keeping earlier positions.
        /// </summary>
        protected override void OnLoadData(IInventoryDocumentDTO dto)
        {
            base.OnLoadData(dto);

            if (dto.Positions != null)
            {
                var newPositionsCollection = new ObservableCollection<InventoryDocumentPositionViewModel>();

                foreach (var pos in dto.Positions)
                {
                    var positionsVM = new InventoryDocumentPositionViewModel(pos);
                    
                    AssignAdditionalValuesToPosition((IDictionary<string, object>)pos.DynamicFields, positionsVM);
                    
                    positionsVM.Initialize(MasterViewModel);
                    
                    newPositionsCollection.Add(positionsVM);
                }

                this.Positions = newPositionsCollection;
            }
            else
            {
                this.Positions = new ObservableCollection<InventoryDocumentPositionViewModel>();
            }
        }

        protected override InventoryDocumentPositionViewModel CreatePositionViewModel()
        {
            return new InventoryDocumentPositionViewModel();
        }
        
        /// <summary>
        /// The explicit double-to-decimal conversion throws OverflowException for NaN, infinity or
        /// values outside the decimal range.
        /// </summary>
        protected override InventoryDocumentPositionViewModel CreatePositionViewModel(int productId, double count)
        {
            return new InventoryDocumentPositionViewModel { ProductId = productId, Quantity = (decimal)count };
        }
        
        /// <summary>
        /// The UoM repository is supplied before base initialization. An existing Guid is kept;
        /// only Guid.Empty is replaced.
        /// </summary>
        public override void InitializePosition(InventoryDocumentPositionViewModel positionViewModel)
        {
            positionViewModel.UoMRepository = UoMRepository;
            base.InitializePosition(positionViewModel);
            if (positionViewModel.Guid == Guid.Empty)
            {
                positionViewModel.Guid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Applies the same subscribe and unsubscribe rule to individual adds and removes, then
        /// re-raises the total.
        /// </summary>
        protected override void Positions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Positions_CollectionChanged(sender, e);

            if (e.NewItems != null)
            {
                foreach (var position in e.NewItems)
                {
                    var vm = (ViewModelBase)((InventoryDocumentPositionViewModel)position);

                    vm.PropertyChanged -= Position_PropertyChanged;
                    vm.PropertyChanged += Position_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var position in e.OldItems)
                {
                    var vm = (ViewModelBase)((InventoryDocumentPositionViewModel)position);

                    vm.PropertyChanged -= Position_PropertyChanged;
                }
            }

            RaiseNetValueChanged();
        }

        public void ReLoadInventoryPositionsSettlements()
        {
            foreach (var position in this.Positions)
            {
                position.ReLoadInventoryPositionSettlements();
            }
        }

        /// <summary>
        /// Sum of the positions' ValueNet; a null or empty list gives zero.
        /// </summary>
        public Decimal ValueNet
        {
            get
            {
                var positions = this.Positions;

                if (positions == null)
                {
                    return Decimal.Zero;
                }

                return positions.Sum(p => p.ValueNet);
            }
        }

        void RaiseNetValueChanged()
        {
            this.OnPropertyChanged("ValueNet");
        }

        public void UpdateAllProductReservations()
        {
            foreach (var position in this.Positions)
            {
                position.UpdateProductReservation();
            }
        }

        #region Support for reservations mechanism
        /// <summary>
        /// Removal requires an inventory master that is not read-only, positions that are editable,
        /// and at least one selected position.
        /// </summary>
        protected override bool CanExecuteRemoveSelectedPositionCommand()
        {
            var vm = this.MasterViewModel as InventoryDocumentMasterViewModel;

            return vm != null
                && !vm.IsReadOnly
                && !vm.AreDocumentPositionsNotEditable
                && SelectedPositions.Any();
        }

        /// <summary>
        /// Each removed position is cast to IProductReservationContext; Cast throws
        /// InvalidCastException if one does not implement it. PWM documents skip reservation
        /// removal.
        /// </summary>
        protected override void OnPositionsRemoved(List<InventoryDocumentPositionViewModel> removedPositions)
        {
            base.OnPositionsRemoved(removedPositions);

            IEnumerable<IProductReservationContext> positionsToRemove = removedPositions.Cast<IProductReservationContext>();

            if (this.MasterViewModel.DocumentType.Type != HandelBusinessLayer.Enums.DocumentTypeEnum.PWM)
            {
                this.ReservationManager.RemoveReservations(positionsToRemove);
            }
        }
        #endregion
        
        #region Support for Memory Leak

        /// <summary>
        /// Detaches the ValueNet handler from the positions currently listed.
        /// </summary>
        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();

            if (Positions != null)
            {
                foreach (var position in Positions)
                {
                    position.PropertyChanged -= Position_PropertyChanged;
                }
            }
        }
        #endregion
    }
}
