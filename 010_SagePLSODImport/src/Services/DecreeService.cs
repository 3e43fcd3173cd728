/*
 * Turns the basic and parallel accounting lines of an SOD VAT note into Zapis entries, stores them
 * as an XML attachment named DekretacjaSOD.xml on a document, and reads postings back as
 * AccountingDTO rows. AddAccountDataToDocument drives the write path: it removes any old
 * attachment, then CreateXML calls SaveDecreeToXml, which rewrites contractor accounts through
 * SetContractorsAccount. GetDecreeSOD drives the read path through GetDecreeFromAttachment,
 * GetAttachmentFromDocument and ParseRecords. The second reader builds the same kind of rows from
 * postings computed by objects that the xF factory creates. Both readers pair WN and MA entries of
 * one position into a single row and convert amounts with StringToDouble.
 */
using Sage.PL.App.Interfaces;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.SODImport.DTO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Sage.PL.Documents;
using System.Text;
using System.Globalization;
using System.Xml;
using Sage.PL.Documents.Services;
using Sage.PL.CommonDocuments.Client;
using Lorvomex.Common.Defs;

namespace Sage.PL.SODImport.Services
{
    /// <summary>
    /// Keeps no state beyond the two injected services, so each call works only from its arguments
    /// and from the documents and factory objects it loads.
    /// </summary>
    public class DecreeService: IDecreeService
    {
        readonly IXFactoryResolver _xFactoryResolver;
        readonly IFactoryService _factoryService;

        
        /// <summary>
        /// Resolves the factory again on every access, and because the result is dynamic, the
        /// members called on it are bound only at run time.
        /// </summary>
        public dynamic xF
        {
            get 
            {
                return _xFactoryResolver.GetXFactory();
            }
        }

        public DecreeService(IXFactoryResolver xFactoryResolver, IFactoryService factoryService)
        {
            _factoryService = factoryService;
            _xFactoryResolver = xFactoryResolver;
        }

        /// <summary>
        /// Replaces every dash-separated segment that contains 'K' with the contractor's FK id, or
        /// with "K" plus the contractor id when the FK id is 0, and drops empty segments. For
        /// example, "201-K-01" becomes "201-1234-01" when IdFKSynchr is 1234, or "201-K57-01" when IdFKSynchr
        /// is 0 and ContractorId is 57. "201--K" becomes "201-1234". A null, empty or K-free account is
        /// returned unchanged.
        /// </summary>
        private string SetContractorsAccount(string account, (int IdFKSynchr, int ContractorId) T)
        {
            string res = account;
            if (!string.IsNullOrEmpty(account) && account.Contains('K'))
            {
                // Each segment is checked on its own, so "K1-K2" becomes "1234-1234" when
                // IdFKSynchr is 1234.
                string[] parts = account.Split('-');

                for (int i = 0; i < parts.Count(); i++)
                {        
                    if (!string.IsNullOrEmpty(parts[i]) && parts[i].Contains('K'))
                    {
                        if (T.IdFKSynchr != 0)
                        {
                            parts[i] = T.IdFKSynchr.ToString();
                        }
                        else
                        {
                            parts[i] = $"K{T.ContractorId.ToString()}";
                        }
                    }
                }
                // Empty segments are dropped only on this path, so an account without K, such as
                // "201--3", keeps its doubled dash.
                res = String.Join("-", parts.Where(s => !string.IsNullOrEmpty(s)));
            }
            return res;
        }
        /// <summary>
        /// Builds one Zapis per accounting line, basic lines first and then parallel ones, and the
        /// two kinds differ only in ZapisRownolegly (0 or 1). A null list is skipped, so a note
        /// with neither list yields an empty list. A side of exactly "WN" gives Strona 0, and any
        /// other value gives 1.
        /// </summary>
        public List<Zapis> SaveDecreeToXml(int hmId, SODVatNoteDetailDTO sod)
        {
            List<Zapis> zapisy = new List<Zapis>();
            string konto;
            Zapis zap;

            if (sod.basic_accounting != null)
            {
                
                foreach (var item in sod.basic_accounting)
                {
                    // The contractor ids are fetched again for every line, and the rewritten
                    // account goes into Konto.
                    konto = SetContractorsAccount(item.acount, _factoryService.GetIdFkContractorFromZkDoc(hmId));
                    // Amounts are formatted with the current culture and any comma becomes a dot,
                    // so 12,5 is stored as 12.5, which StringToDouble reads back. IdDlaRozliczen
                    // and Rozbicie both take prior_, the value GetDecreeSOD sorts on. KontoKh is 1
                    // when the account as given contains K, before SetContractorsAccount replaces
                    // that segment.
                    zap = new Zapis
                    {
                        RokId = 0,
                        Zrodlo = "Dekretacje SOD",
                        Id = 0,
                        IdDlaRozliczen = item.prior_,
                        Dokument = 0,
                        Pozycja = item.posit_,
                        Rozbicie = item.prior_,
                        TypOpisu = 1,
                        TypRozb = 0,
                        Kwota = $"{item.value_}".Replace(",", "."),
                        WKwota = $"{item.cvalue}".Replace(",", "."),
                        ZapisRownolegly = 0,
                        Strona = item.side__ == "WN" ? 0 : 1,
                        Automat = 0,
                        KontoRap = 0,
                        DataOkr = "",
                        DataZap = "",
                        Waluta = "",
                        Opis = item.dscrpt,
                        Tabela = "0",                        
                        Kurs = 0,
                        Przeks = 0,
                        NumerDok = "",
                        NrRozbKP = 1,
                        TypKursu = 0,
                        PrzeksKR = 0,
                        KursEuro = 0,
                        ZapisVat = 0,
                        uid = "",
                        DataKPKW = "",
                        Konto = konto,
                        KontoKh = item.acount.Contains("K") ? 1 : 0
                    };
                    zapisy.Add(zap);
                }
            }

            if (sod.parallel_accounting != null)
            {                
                foreach (var item in sod.parallel_accounting)
                {
                    // Same mapping as the basic lines, except that ZapisRownolegly is 1, which the
                    // readers show as "Równoległe".
                    konto = SetContractorsAccount(item.acount, _factoryService.GetIdFkContractorFromZkDoc(hmId));
                    zap = new Zapis
                    {
                        RokId = 0,
                        Zrodlo = "Dekretacje SOD",
                        Id = 0,
                        IdDlaRozliczen = item.prior_,
                        Dokument = 0,
                        Pozycja = item.posit_,
                        Rozbicie = item.prior_,
                        TypOpisu = 1,
                        TypRozb = 0,
                        Kwota = $"{item.value_}".Replace(",", "."),
                        WKwota = $"{item.cvalue}".Replace(",", "."),
                        ZapisRownolegly = 1,
                        Strona = item.side__ == "WN" ? 0 : 1,
                        Automat = 0,
                        KontoRap = 0,
                        DataOkr = "",
                        DataZap = "",
                        Waluta = "",
                        Opis = item.dscrpt,
                        Tabela = "0",
                        Kurs = 0,
                        Przeks = 0,
                        NumerDok = "",
                        NrRozbKP = 1,
                        TypKursu = 0,
                        PrzeksKR = 0,
                        KursEuro = 0,
                        ZapisVat = 0,
                        uid = "",
                        DataKPKW = "",
                        Konto = konto,
                        KontoKh = item.acount.Contains("K") ? 1 : 0
                    };
                    zapisy.Add(zap);
                }
            }
            return zapisy;
        }

        /// <summary>
        /// Loads the document by id, has the decree object compute its postings, and folds them
        /// into rows. When Load does not return 0, the list comes back empty.
        /// </summary>
        public List<AccountingDTO> GetDecreeLorvomex(int hmId)
        {
            var zapYKD = xF.NewObject("BDokumentZk");
            var dekretParams = xF.NewObject("BDekretParams");
            var zapKsiegowyKD = xF.NewObject("BDekretacjeZk");
            
            List<AccountingDTO> result = new List<AccountingDTO>();


            if (zapYKD.Load($"id={hmId}") == 0)
            {
                dekretParams.Clear();
                dekretParams = zapKsiegowyKD.Params();
                dekretParams.id = zapYKD.id;
                // The postings are read only after Dekret has run with the loaded document's id.
                zapKsiegowyKD.Dekret(dekretParams);

                // The posting collection is indexed from 1, hence the loop bounds and the use of
                // item(i).
                for (int i = 1; i <= zapKsiegowyKD.Zapisy.Count(); i++)
                {
                    var zapisZapKsiegowe = zapKsiegowyKD.zapisy.item(i);
                    AccountingDTO accountingItem;
                    
                    // An MA posting joins the first row with the same position that has no MA
                    // account yet, and a WN posting joins the first row with no WN account;
                    // otherwise a new row starts. For example, WN 201 and then MA 700 at position
                    // 1 give one row, while two WN postings at position 1 give two rows.
                    if ((zapisZapKsiegowe.ma == 1))  
                    {
                        accountingItem = result.FirstOrDefault(x => (x.Pozycja == zapisZapKsiegowe.lp) && x.KontoMA == null);
                    }
                    else  
                    {
                        accountingItem = result.FirstOrDefault(x => (x.Pozycja == zapisZapKsiegowe.lp) && x.KontoWN == null);
                    }

                    if (accountingItem == null)
                    {
                        accountingItem = new AccountingDTO();
                    }
                   
                    if ((zapisZapKsiegowe.ma == 1))
                    {
                        accountingItem.KontoMA = zapisZapKsiegowe.konto;
                        accountingItem.KwotaMA = StringToDouble(zapisZapKsiegowe.kwota.ToString());
                        accountingItem.KwotaMAPLN = StringToDouble(zapisZapKsiegowe.kwotaPLN.ToString());
                    }
                    else
                    {
                        accountingItem.KwotaWN = StringToDouble(zapisZapKsiegowe.kwota.ToString());
                        accountingItem.KontoWN = zapisZapKsiegowe.Konto;
                        accountingItem.KwotaWNPLN = StringToDouble(zapisZapKsiegowe.kwotaPLN.ToString());
                    }
                    // Shared fields are overwritten by each posting, so a paired row keeps the
                    // description, side, currency and parallel flag of the later posting.
                    accountingItem.Pozycja = zapisZapKsiegowe.lp;
                    accountingItem.Waluta = zapisZapKsiegowe.waluta;
                    accountingItem.KontoKh = zapisZapKsiegowe.kontoKh;
                    accountingItem.Opis = zapisZapKsiegowe.Opis;
                    accountingItem.Strona = zapisZapKsiegowe.ma; 
                    accountingItem.ZapisRownolegly = zapisZapKsiegowe.rownolegly == 1 ? "Równoległe" : "Podstawowe";

                    // A row found in the list now has both sides and is already there, so it is
                    // not added again. A new row still has one side empty and is added.
                    if (accountingItem.KontoMA == null || accountingItem.KontoWN == null)
                    {
                        result.Add(accountingItem);
                    }
                }
            }
            
            return result;
        }
        /// <summary>
        /// Reads the XML attachment of the document whose guid the factory service returns for
        /// hmId. A missing or unreadable attachment gives an empty list.
        /// </summary>
        public List<AccountingDTO> GetDecreeSOD(int hmId)
        {
            string guid = _factoryService.GetGuidDocumentZk(hmId).ToString();
            List<AccountingDTO> result = new List<AccountingDTO>();
            DecreeDTO decree = GetDecreeFromAttachment(guid);

            if (decree != null)
            {                
                // The input is sorted by IdDlaRozliczen, which holds the prior_ value, so rows
                // pair up in that order rather than in attachment order. The pairing rules are the
                // same as in GetDecreeLorvomex.
                var accountings = decree.Accounting.OrderBy(x => x.IdDlaRozliczen).ToList();

                AccountingDTO accountingItem = new AccountingDTO();

                foreach (Zapis zap in accountings)                
                {
                    if (zap.Strona == 1)
                    {
                        accountingItem = result.FirstOrDefault(x => (x.Pozycja == zap.Pozycja && x.KontoMA == null));
                    }
                    else
                    {
                        accountingItem = result.FirstOrDefault(x => (x.Pozycja == zap.Pozycja) && x.KontoWN == null);
                    }
                    if (accountingItem == null)
                    {
                        accountingItem = new AccountingDTO();                        
                    }
                    
                    // WKwota, written from the line's cvalue, fills KwotaMA or KwotaWN, while
                    // Kwota, written from value_, fills the PLN fields. Waluta is not set on this
                    // path.
                    if (zap.Strona == 1)
                    {
                        accountingItem.KontoMA = zap.Konto;
                        accountingItem.KwotaMA = StringToDouble(zap.WKwota);
                        accountingItem.KwotaMAPLN = StringToDouble(zap.Kwota);
                    }
                    else
                    {
                        accountingItem.KwotaWN = StringToDouble(zap.WKwota);
                        accountingItem.KontoWN = zap.Konto;
                        accountingItem.KwotaWNPLN = StringToDouble(zap.Kwota);
                    }
                    accountingItem.Pozycja = zap.Pozycja;
                    accountingItem.KontoKh = zap.KontoKh;
                    accountingItem.Opis = zap.Opis;
                    accountingItem.Strona = zap.Strona;
                    accountingItem.ZapisRownolegly = zap.ZapisRownolegly == 1 ? "Równoległe" : "Podstawowe";

                    if (accountingItem.KontoMA == null || accountingItem.KontoWN == null)
                    {
                        result.Add(accountingItem);
                    }
                }
                
            }

            return result;
        }
        public double StringToDouble(string value)
        {
            // Amounts are stored with a dot, so a comma is turned into a dot before parsing
            // with the invariant culture. For example, "12,50" is parsed as "12.50". Null, empty or
            // unparsable text gives 0.0.
            value = value?.Replace(',', '.');
            double result = !string.IsNullOrEmpty(value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var _result) ? _result : 0.0;
            return result;
        }
        /// <summary>
        /// Returns the content of the XML attachment named DekretacjaSOD.xml. The loop doesn't stop
        /// at a match, so if there are several, the last one wins. Null comes back when either the
        /// document or the attachment is not found.
        /// </summary>
        public Stream GetAttachmentFromDocument(string guid)
        {
            Stream result = null;
            Sage.PL.Documents.Services.FDocuments.GetDocument(new CIdentifier(guid), out var document);
            if (document != null)
            {
                foreach (Sage.PL.Documents.Attachment item in document.Attachments.ToList())
                {
                    if (item.Type == AttachmentType.XML && item.Name == "DekretacjaSOD.xml")
                    {
                        result = item.Content;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Removes every matching attachment, iterating over a copied list so that removal doesn't
        /// change the collection being enumerated. The document is then saved, even if nothing was
        /// removed.
        /// </summary>
        public void DeleteAttachmentFromDocument(string guid)
        {
            Sage.PL.Documents.Services.FDocuments.GetDocument(new CIdentifier(guid), out var document);
            if (document != null)
            {
                foreach (Sage.PL.Documents.Attachment item in document.Attachments.ToList())
                {
                    if (item.Type == AttachmentType.XML && item.Name == "DekretacjaSOD.xml")
                    {
                        document.RemoveAttachment(item);
                    }
                }
                Sage.PL.Documents.Services.FDocuments.SaveDocument(document);
            }
        }
        public DecreeDTO GetDecreeFromAttachment(string guid)
        {
            DecreeDTO result = null;
            Stream ms = GetAttachmentFromDocument(guid);
            // When there is no attachment, null is returned without any parsing.
            if (ms != null)
            {
                result = ParseRecords(ms);
            }
            return result;
        }
        /// <summary>
        /// Rewinds the stream before reading, so the stream must be seekable. Any failure, whether
        /// from seeking or from bad XML, is swallowed and gives null.
        /// </summary>
        public DecreeDTO ParseRecords(Stream stream)
        {
            DecreeDTO result = null;
            try
            {
                stream.Position = 0L;
                XmlSerializer serializer = new XmlSerializer(typeof(DecreeDTO));
                result = (DecreeDTO)serializer.Deserialize(stream);
                return result;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Serializes a DecreeDTO holding the entries from SaveDecreeToXml as indented XML without
        /// a declaration.
        /// </summary>
        public string CreateXML(int hmId, SODVatNoteDetailDTO sod)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;

            using (StringWriter sw = new StringWriter())            
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(sw, settings))
                {
                    DecreeDTO decree = new DecreeDTO();
                    decree.Accounting = SaveDecreeToXml(hmId, sod);

                    // Mapping the empty prefix to an empty namespace stops the serializer from
                    // adding its default xsi and xsd namespace declarations to the root element.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add(string.Empty, XmlQualifiedName.Empty.ToString());

                    var serializer = new XmlSerializer(decree.GetType());
                    serializer.Serialize(xmlWriter, decree, ns);

                    var xml = sw.ToString();
                    return xml;
                }
            }
        }

        /// <summary>
        /// Deleting first leaves the document with only the new DekretacjaSOD.xml. The XML string
        /// is attached as UTF-16 bytes from Encoding.Unicode.
        /// </summary>
        public void AddAccountDataToDocument(Guid docGuid, int hmId, SODVatNoteDetailDTO sod)
        {
            DeleteAttachmentFromDocument(docGuid.ToString());
            string xml = CreateXML(hmId, sod);
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(xml));
            ClientFacade.AddAttachmentToDocument(docGuid, Guid.Empty, "DekretacjaSOD.xml", ms);
        }
    }
}
