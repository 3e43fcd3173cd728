/*
 * Adds two helpers to the partial factory service. The first loads a BDokumentZk by id through
 * late-bound XFactory objects, follows its KhID to a BKontrahent, and returns that contractor's
 * idFKSynchr and id. The second tells whether a document type is on a fixed import whitelist.
 */
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.SODImport.Services
{
    public partial class FactoryService : IFactoryService
    {
        public (int IdFKSynchr, int ContractorId) GetIdFkContractorFromZkDoc(int hmId)
        {
            // Stays (0, 0) unless both Load calls return 0, so a nonzero result from either load
            // yields zeros to the caller.
            var result = (0, 0);
            dynamic BDokumentZk = XFactory.NewObject("BDokumentZk");
            dynamic BKontrahent = XFactory.NewObject("BKontrahent");
            if (BDokumentZk.Load($"id={hmId}") == 0)
            {
                // The contractor key comes from danekh.KhID of the just-loaded document, so this
                // lookup runs only after the first load has returned 0.
                if (BKontrahent.Load($"id={BDokumentZk.danekh.KhID}") == 0)
                {
                    result.Item1 = BKontrahent.idFKSynchr;
                    result.Item2 = BKontrahent.id;
                }
            }            
            return result;
        }

        public bool CanBeImportedFromSOD(DocumentTypeEnum type)
        {
            switch (type)
            {
                case DocumentTypeEnum.HandlowyZamowienieOdbiorcy:
                case DocumentTypeEnum.HandlowyFakturaKorektujacaSprzedazy:
                case DocumentTypeEnum.HandlowyFakturaSprzedazyKraj:
                case DocumentTypeEnum.HandlowyZamowienieDostawcy:
                case DocumentTypeEnum.HandlowyFakturaKorektujacaZakupu:
                case DocumentTypeEnum.HandlowyZamowienieWewnetrzne:
                case DocumentTypeEnum.HandlowyFakturaZakupuKraj:
                case DocumentTypeEnum.ProtokolPrzesuniecMiedzymagazynowych:
                    // Only these eight types return true; any other value falls to default and
                    // returns false.
                    return true;
                default:
                    return false;
            }
        }
    }
}
