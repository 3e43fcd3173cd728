/*
 * Runs sale-document operations for the host interop layer, resolving what each method needs from
 * the Unity container when it is called. Most methods get a "BFunkcja" object from the resolved X
 * factory and pass it a space-separated key=value string built with String.Format. They return
 * that call's int result unchanged, and the two store-document methods also append the new ids to
 * a list the caller supplies. CreateNew alone checks host state first.
 */
using Sage.PL.Handel.ApplicationLayer.ExtendedSale;
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DataPersistence;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Unity;
namespace Lorvomex.HMF.ManagedExtensions.Implementations
{
    public class SaleDocFactory : IHmfSaleDocFactory
    {
        private IUnityContainer container;

        public SaleDocFactory(IUnityContainer container)
        {
            this.container = container;
        }

        public IHmfSaleDocGenerator CreateNew()
        {
            var ctxMng = container.Resolve<IHmfContextManager>();
            var currentDep = ctxMng.GetSelectedDepartment();
            // A department id of 0 counts as none selected, and the exception is thrown before the
            // factory is resolved.
            if (currentDep == 0)
                throw new System.Exception("Nie wybrano działu");

            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();

            return new SaleDocGenerator(factory);
        }
        public void ShowForm(int saleDoc)
        {
            // Id 0 means there is no document, so nothing opens.
            if (saleDoc != 0)
                container.Resolve<IHmfNavigator>().OpenSalesDocument(saleDoc, true);
        }

        public int CanEditDocument(int docId)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            dynamic bfunkcja = factory.NewObject("BFunkcja");
            short baza = 16;
            return bfunkcja.CanEditDocument(String.Format("idDk={0} baza={1} komunikaty=1", docId, baza));
        }

        /// <summary>
        /// Confirm and ConfirmWithDlg both call this and differ only in withDlg, which becomes
        /// AutoDk 2 or 1. For example, docId 5, dontLockIds "7,8", no dialog and nOptimization 0
        /// give "idDk=5 baza=16 komunikaty=1 AutoDk=1 optymalizacje=0 dontLockIds=7,8".
        /// </summary>
        private int Confirm(int docId, string dontLockIds, Boolean withDlg, int nOptimization)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            dynamic bfunkcja = factory.NewObject("BFunkcja");
            short baza = 16;
            var dlg = withDlg ? 2 : 1;
            return bfunkcja.WystawDokument(String.Format("idDk={0} baza={1} komunikaty=1 AutoDk={2} optymalizacje={3} dontLockIds={4}", docId, baza, dlg, nOptimization, dontLockIds));
        }

        public int Confirm(int docId, string dontLockIds, int nOptimization)
        {
            return Confirm(docId, dontLockIds, false, nOptimization);
        }

        public int ConfirmWithDlg(int docId, string dontLockIds, int nOptimization)
        {
            return Confirm(docId, dontLockIds, true, nOptimization);
        }

        public int PublishDocument(int docId, List<int> storeDocumentIds)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            var bfunkcja = factory.NewObject("BFunkcja");
            dynamic idRows = factory.NewObject("IdRows");
            short baza = 16;
            int blad = bfunkcja.UtworzDokumentMg(String.Format("idDk={0} baza={1} komunikaty=1", docId, baza), idRows);
            // Ids are appended only when the result is 0; any other code leaves the list as it was
            // and is returned as is.
            if (blad == 0)
            {
                // IdRows is read 1-based: when Count() is 3, items 1, 2 and 3 are appended in that
                // order after any existing entries.
                for (int i = 1; i <= idRows.Count(); i++)
                {
                    storeDocumentIds.Add(idRows.item(i).id);
                }
            }
            return blad;
        }

        /// <summary>
        /// Follows the same steps as PublishDocument but calls UtworzKorektyMgDoHn with the
        /// correction id.
        /// </summary>
        public int CreatePublishDocumentCorrection(int saleCorrectionId, List<int> storeDocumentIds)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            var bfunkcja = factory.NewObject("BFunkcja");
            dynamic idRows = factory.NewObject("IdRows");
            short baza = 16;
            int blad = bfunkcja.UtworzKorektyMgDoHn(String.Format("idDk={0} baza={1}/* wymiary=1*/", saleCorrectionId, baza), idRows);
            if (blad == 0)
            {
                for (int i = 1; i <= idRows.Count(); i++)
                {
                    storeDocumentIds.Add(idRows.item(i).id);
                }
            }
            return blad;
        }

        public int Delete(int docId)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            dynamic bfunkcja = factory.NewObject("BFunkcja");
            // Here the argument names the object by id and the type BDokumentSp instead of idDk
            // and baza.
            return bfunkcja.UsunObiekt(String.Format("id={0} obiekt=BDokumentSp", docId));
        }

        public int CreateCorrect(int docId)
        {
            var factory = container.Resolve<IXFactoryResolver>().GetXFactory();
            dynamic bfunkcja = factory.NewObject("BFunkcja");
            short baza = 16;
            return bfunkcja.UtworzKorekteDoDok(String.Format("idDk={0} baza={1}", docId, baza));
        }
    }
}
