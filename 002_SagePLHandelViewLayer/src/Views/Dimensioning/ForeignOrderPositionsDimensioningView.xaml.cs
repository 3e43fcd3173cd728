/*
 * Specialises the base dimensioning view for orders. It reports the Order document type and builds
 * a DimensioningHMZOTableViewModel. It reads the header number from the order repository's
 * queryable through the shared working context, and takes and releases order locks through the
 * same repository.
 */
using Prism.Events;
using Sage.PL.Common.Interfaces;
using Sage.PL.Dimensioning.UI.ViewModels;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Repositories.Orders;
using Sage.PL.HandelBusinessLayer.Enums;
using System.Linq;

namespace Sage.PL.Handel.ViewLayer.Views.Dimensioning
{
    public class ForeignOrderPositionsDimensioningView : DocumentPositionsDimensioningBaseView
    {
        private readonly IForeignOrderRepository _documentRepository;
        public ForeignOrderPositionsDimensioningView(IForeignOrderRepository documentRepository,
            IShowMessage showMessage, IEventAggregator eventAggregator) : base(showMessage, eventAggregator)
        {
            _documentRepository = documentRepository;
        }

        protected override DocumentBaseTypeEnum DocumentBaseType => DocumentBaseTypeEnum.Order;

        protected override IDimensioningViewModel CreateViewModel(int documentId)
        {
            return new DimensioningHMZOTableViewModel(documentId);
        }

        protected override string GetHeaderInfo(int documentId)
        {
            // Only Id and DocumentNumber are projected. When no row matches, an error is shown,
            // but a header is still returned: the null-conditional gives null, which interpolates
            // as an empty number.
            var document = _documentRepository.GetQueryable(_workingContext)
                .Where(d => d.Id == documentId).Select(d => new { d.Id, d.DocumentNumber }).FirstOrDefault();
            if (document == null)
                _showMessage.ShowError("Zamówienie o wskazanym identyfikatorze nie istnieje.");
            return $"Wymiarowanie pozycji zamówienia {document?.DocumentNumber}";
        }

        protected override IAppLock Lock(int documentId)
        {
            return _documentRepository.GetOrderLock(_workingContext, documentId);
        }

        protected override bool UnLock(IAppLock ob)
        {
            // The single lock is wrapped in a one-item list for the batch release call. Returning
            // true lets the base clear its held reference.
            _documentRepository.ReleaseOrderLocks(_workingContext, new System.Collections.Generic.List<IAppLock>() { ob });
            return true;
        }
    }
}
