/*
 * Specialises the base dimensioning view for purchase documents. It reports the Purchase document
 * type and builds a DimensioningHMZKTableViewModel. Purchase document locks are taken and released
 * through the purchase repository using the base's working context, and the header number comes
 * from a direct repository lookup.
 */
using Prism.Events;
using Sage.PL.Common.Interfaces;
using Sage.PL.Dimensioning.UI.ViewModels;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Repositories.Purchases;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.ViewLayer.Views.Dimensioning
{
    public class PurchaseDocumentPositionsDimensioningView : DocumentPositionsDimensioningBaseView
    {
        private readonly IPurchaseDocumentRepository _documentRepository;
        public PurchaseDocumentPositionsDimensioningView(IPurchaseDocumentRepository documentRepository,
            IShowMessage showMessage, IEventAggregator eventAggregator) : base(showMessage, eventAggregator)
        {
            _documentRepository = documentRepository;
        }

        protected override DocumentBaseTypeEnum DocumentBaseType => DocumentBaseTypeEnum.Purchase;

        protected override IDimensioningViewModel CreateViewModel(int documentId)
        {
            return new DimensioningHMZKTableViewModel(documentId);
        }

        protected override string GetHeaderInfo(int documentId)
        {
            // The number is fetched by id alone. A null or empty result shows the error, and the
            // interpolated header then ends with an empty number instead of failing.
            var documentNumber = _documentRepository.GetDocumentNumberById(documentId);
            if (string.IsNullOrEmpty(documentNumber))
                _showMessage.ShowError("Dokument o wskazanym identyfikatorze nie istnieje.");
            return $"Wymiarowanie pozycji dokumentu {documentNumber}";
        }

        protected override IAppLock Lock(int documentId)
        {
            return _documentRepository.GetPurchaseDocumentLock(_workingContext, documentId);
        }

        protected override bool UnLock(IAppLock ob)
        {
            // Release takes a list, so the single lock is wrapped. The constant true means the
            // base always drops its reference afterwards.
            _documentRepository.ReleasePurchaseDocumentLocks(_workingContext, new System.Collections.Generic.List<IAppLock>() { ob });
            return true;
        }
    }
}
