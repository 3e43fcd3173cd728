/*
 * Plain data classes that mirror an accounting document tree for XML serialization. An
 * AccountDocument holds header values, a list of Zapis entries, a list of Rejestr rows each
 * carrying one PozycjaVAT, and one Transakcja. None of the classes has behaviour. XmlSerializer
 * maps every public read/write property to a child element of the same name. On reading, an
 * element that is absent leaves its property at the default value (0, 0.0 or null). Date-like
 * values are all kept as strings, so no date format is imposed or checked during serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Sage.PL.SODImport.DTO
{
    /// <summary>
    /// Header of one document. Its double properties are read with XmlConvert's culture-invariant
    /// rules, so a value such as 1234.56 parses, but 1234,56 makes deserialization fail.
    /// </summary>
    public class AccountDocument
    {
        /// <summary>
        /// RokId and Zrodlo are ints here, whereas Zapis declares Zrodlo as a string, so values for
        /// the two must be produced in the matching form.
        /// </summary>
        public int RokId { get; set; }
        public int Zrodlo { get; set; }
        public int Errors { get; set; }
        public int Id { get; set; }
        public string Skrot { get; set; }
        public int Numer { get; set; }
        public string Nazwa { get; set; }
        public string Tresc { get; set; }
        public string DataWpr { get; set; }
        public string DataDok { get; set; }
        public string DataOkr { get; set; }
        public string DataOper { get; set; }
        public string DataWpl { get; set; }
        public int IdRozrach { get; set; }
        public double Kwota { get; set; }
        public double WKwota { get; set; }
        public double KwotaZRow { get; set; }
        public string Tabela { get; set; }
        public string TypKursu { get; set; }
        public string Waluta { get; set; }
        public string NazwaKor { get; set; }
        public string DataKor { get; set; }
        public string Okres { get; set; }
        public string Sygnatura { get; set; }
        public string Kontrahent { get; set; }
        public string Rezerwa1 { get; set; }
        public string Nip { get; set; }
        public string Automat { get; set; }
        public int Flag { get; set; }
        public string OkresDk { get; set; }
        public string NumerDk { get; set; }
        public string SaldoPoczRK { get; set; }
        public string SaldoZapRK { get; set; }
        public string Rezerwa3 { get; set; }
        public string PrzeksKr { get; set; }
        public int Wzorzec { get; set; }
        public double KwotaPozaRej { get; set; }
        public double Kurs { get; set; }
        public double KursEuro { get; set; }
        public int IdLog { get; set; }
        public int Flagi { get; set; }
        public double KwotaDZPB { get; set; }
        public string Znacznik { get; set; }
        public int TemplateId { get; set; }
        public int KontrahentTT { get; set; }
        public int Pozycja { get; set; }
        public string Uid { get; set; }
        public int EStatus { get; set; }
        public int SDStatus { get; set; }
        public int DaneKh { get; set; }
        public int RodzajDK { get; set; }
        public int MppFlags { get; set; }
        public string AtrJpkV7 { get; set; }
        public string DataOdprawy { get; set; }
        public int StatusKsef { get; set; }
        public string GuidEarch { get; set; }
        public string NumberKsef { get; set; }
        public string TerminPlatnosci { get; set; }
        public string DataZaplaty { get; set; }
        public string KontrahentGuid { get; set; }
        /// <summary>
        /// XmlArray puts the entries inside one wrapper element named Zapisy, and each child
        /// element takes the default name of its type, Zapis. DecreeDTO writes the same type
        /// differently, as repeated elements with no wrapper.
        /// </summary>
        [XmlArray("Zapisy")]
        public List<Zapis> Zapisy { get; set; }
        /// <summary>
        /// Same wrapper layout as Zapisy: a Rejestry element whose children are named Rejestr.
        /// </summary>
        [XmlArray("Rejestry")]
        public List<Rejestr> Rejestry { get; set; }
        /// <summary>
        /// Single nested element; a document without it deserializes with Transakcja null.
        /// </summary>
        public Transakcja Transakcja { get; set; }
    }
    /// <summary>
    /// One accounting entry. Unlike the header, Kwota, WKwota and Zrodlo are strings, so their text
    /// passes through serialization unparsed and any number format is left to the code that reads
    /// them.
    /// </summary>
    public class Zapis
    {
        public int RokId { get; set; }
        public string Zrodlo { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Nullable ints let IdDlaRozliczen, Pozycja and Rozbicie stay without a value when their
        /// element is missing, where a plain int would read as 0.
        /// </summary>
        public int? IdDlaRozliczen { get; set; }
        public int Dokument { get; set; }
        public int? Pozycja { get; set; }
        public int? Rozbicie { get; set; }
        public int TypOpisu { get; set; }
        public int TypRozb { get; set; }
        public string Kwota { get; set; }
        public string WKwota { get; set; }
        public int ZapisRownolegly { get; set; }
        public int Strona { get; set; }
        public int Automat { get; set; }
        public int KontoRap { get; set; }
        public string DataOkr { get; set; }
        public string DataZap { get; set; }
        public string Waluta { get; set; }
        public string Opis { get; set; }
        public string Synt { get; set; }
        public string Poz1 { get; set; }
        public string Poz2 { get; set; }
        public string Poz3 { get; set; }
        public string Poz4 { get; set; }
        public string Poz5 { get; set; }
        public string Tabela { get; set; }
        public double Kurs { get; set; }
        public int Przeks { get; set; }
        public string NumerDok { get; set; }
        public int NrRozbKP { get; set; }
        public int TypKursu { get; set; }
        public int PrzeksKR { get; set; }
        public double KursEuro { get; set; }
        public int ZapisVat { get; set; }
        public string uid { get; set; }
        public string DataKPKW { get; set; }
        public string Konto { get; set; }
        public int KontoKh { get; set; }
    }
    /// <summary>
    /// One register row. Amounts come in two sets, Brutto/Netto/Vat and the matching ...Waluta
    /// members, all as double, while DataDok, DataWS and the other date-like members stay strings.
    /// </summary>
    public class Rejestr
    {
        public int Zrodlo { get; set; }
        public int Id { get; set; }
        public int Def { get; set; }
        public string DSkrot { get; set; }
        public string DNumer { get; set; }
        public string Okres { get; set; }
        public int RokDok { get; set; }
        public int DId { get; set; }
        public string Kontrahent { get; set; }
        public string OkrDok { get; set; }
        public string NumerWl { get; set; }
        public string DataDok { get; set; }
        public string DataWS { get; set; }
        public string Nip { get; set; }
        public string TypAbc { get; set; }
        public int Oczek { get; set; }
        public int NieNaliczany { get; set; }
        public string DataKor { get; set; }
        public string NumerKor { get; set; }
        public int MyProperty { get; set; }
        public double Stawka { get; set; }
        public double Brutto { get; set; }
        public double Netto { get; set; }
        public double Vat { get; set; }
        public double DoZaplaty { get; set; }
        public int PozNum { get; set; }
        public int IdRozliczenia { get; set; }
        public int SOczek { get; set; }
        public string Sygnatura { get; set; }
        public string Znacznik { get; set; }
        public int Ue { get; set; }
        public int Usluga { get; set; }
        public double BruttoWaluta { get; set; }
        public double NettoWaluta { get; set; }
        public double VatWaluta { get; set; }
        public int Rozbicie { get; set; }
        public int Dekretacja { get; set; }
        public int Pozycja { get; set; }
        public string DataOper { get; set; }
        public int DaneKh { get; set; }
        public string AtrJpkV7 { get; set; }
        public string KrajDostawy { get; set; }
        public string KrajWysylki { get; set; }
        public string RodzajDostawy { get; set; }
        public string KorektaOSS { get; set; }
        /// <summary>
        /// A single nested element, so each Rejestr carries at most one PozycjaVAT.
        /// </summary>
        public PozycjaVAT PozycjaVAT { get; set; }
    }
    /// <summary>
    /// Appears once per AccountDocument. Here Synt and Poz1 to Poz5 are ints, while Zapis declares
    /// members of the same names as strings, so copying between the two needs a conversion.
    /// </summary>
    public class Transakcja
    {
        public int Typ { get; set; }
        public int Flag { get; set; }
        public int Synt { get; set; }
        public int Poz1 { get; set; }
        public int Poz2 { get; set; }
        public int Poz3 { get; set; }
        public int Poz4 { get; set; }
        public int Poz5 { get; set; }
        public int Strona { get; set; }
        public int IdDlaRozliczen { get; set; }
        public int Transkacja { get; set; }
        public double Kwota { get; set; }
        public double Kwota_w { get; set; }
        public double Kurs { get; set; }
        public string Waluta { get; set; }
        public double KwotaEuro { get; set; }
        public double WagaEuro { get; set; }
        public int IdBase { get; set; }
        public double Stopa { get; set; }
        public int Ustawowe { get; set; }
        public string Termin { get; set; }
        public int Zaliczka { get; set; }
        public string RachBenef { get; set; }
        public string Rachunek { get; set; }
        public double PodstawaRKP { get; set; }
    }
    /// <summary>
    /// Description and rates for one register row; Stawka and Stawka_pl are separate double values.
    /// </summary>
    public class PozycjaVAT
    {
        public string Opis { get; set; }
        public double Stawka { get; set; }
        public double Stawka_pl { get; set; }
        public double Wartosc { get; set; }
        public int Usluga { get; set; }
        public int UE { get; set; }
    }
}
