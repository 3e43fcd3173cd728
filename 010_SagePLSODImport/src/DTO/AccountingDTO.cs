/*
 * Flat record with every member of Zapis, plus two account strings, KontoWN and KontoMA, and four
 * double amounts: KwotaWN, KwotaMA, KwotaWNPLN and KwotaMAPLN. It carries no XML attributes and no
 * behaviour.
 */
namespace Sage.PL.SODImport.DTO
{
    public class AccountingDTO
    {
        public int RokId { get; set; }
        public string Zrodlo { get; set; }
        public int Id { get; set; }
        public int? IdDlaRozliczen { get; set; }
        public int Dokument { get; set; }
        public int? Pozycja { get; set; }
        public int? Rozbicie { get; set; }
        public int TypOpisu { get; set; }
        public int TypRozb { get; set; }
        /// <summary>
        /// Kwota and WKwota stay strings as in Zapis, while the four added amounts are doubles, so
        /// a value moved from one form to the other must be parsed or formatted.
        /// </summary>
        public string Kwota { get; set; }
        public string WKwota { get; set; }
        /// <summary>
        /// ZapisRownolegly is a string here but an int in Zapis, so copying between the two types
        /// needs a conversion, for example 1 to "1".
        /// </summary>
        public string ZapisRownolegly { get; set; }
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
        public int KontoKh { get; set; }
        public string Konto { get; set; }
        public string KontoWN { get; set; }
        public string KontoMA { get; set; }
        public double KwotaWN { get; set; }
        public double KwotaMA { get; set; }
        public double KwotaWNPLN { get; set; }
        public double KwotaMAPLN { get; set; }
    }
}
