/*
 * Specialises the base dimensioning view for offer documents. It reports the Offer document type
 * and builds a DimensioningHMOffersTableViewModel. Offer document locks are taken and released
 * through the offer repository with the base's working context, while the header number comes from
 * GetById.
 */
using Prism.Events;
using Sage.PL.Common.Interfaces;
using Sage.PL.Dimensioning.UI.ViewModels;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Repositories.Offers;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.ViewLayer.Views.Dimensioning
{
    public class OfferDocumentPositionsDimensioningView : DocumentPositionsDimensioningBaseView
    {
        private readonly IOfferDocumentsRepository _documentRepository;
        public OfferDocumentPositionsDimensioningView(IOfferDocumentsRepository documentRepository,
            IShowMessage showMessage, IEventAggregator eventAggregator) : base(showMessage, eventAggregator)
        {
            _documentRepository = documentRepository;
        }

        protected override DocumentBaseTypeEnum DocumentBaseType => DocumentBaseTypeEnum.Offer;

        protected override IDimensioningViewModel CreateViewModel(int documentId)
        {
            return new DimensioningHMOffersTableViewModel(documentId);
        }

        protected override string GetHeaderInfo(int documentId)
        {
            // GetById is called without the working context. A null document and an empty number
            // both show the error, and concatenating a null number adds nothing, so the header
            // keeps only its fixed text.
            var documentNumber = _documentRepository.GetById(documentId)?.DocumentNumber;
            if (string.IsNullOrEmpty(documentNumber))
                _showMessage.ShowError("Dokument o wskazanym identyfikatorze nie istnieje.");
            return "Wymiarowanie pozycji dokumentu " + documentNumber;
        }

        protected override IAppLock Lock(int documentId)
        {
            return _documentRepository.GetOfferDocumentLock(_workingContext, documentId);
        }

        protected override bool UnLock(IAppLock ob)
        {
            // The lock is wrapped in a one-item list for the batch release; returning true always
            // clears the base's reference.
            _documentRepository.ReleaseOfferDocumentLocks(_workingContext, new System.Collections.Generic.List<IAppLock>() { ob });
            return true;
        }
    }
}
