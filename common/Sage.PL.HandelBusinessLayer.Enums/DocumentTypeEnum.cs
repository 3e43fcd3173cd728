namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>
    /// Character of a document type. The inventory screens name the internal release RW, InternalRelease
    /// and WZ, and the internal receipt PW, PZ and PWM; each of these groups is one value.
    /// </summary>
    public enum DocumentTypeEnum
    {
        R = 0,
        RW = 1,
        InternalRelease = RW,
        WZ = RW,
        PW = 2,
        PZ = PW,
        PWM = PW,
        dtIO_REC = 3,
        Order = 4,
        OrderOff = 5,
        Forecast = 6,
        HandlowyFakturaSprzedazyKraj = 7,
        HandlowyFakturaKorektujacaSprzedazy = 8,
        HandlowyFakturaZakupuKraj = 9,
        HandlowyFakturaKorektujacaZakupu = 10,
        HandlowyZamowienieOdbiorcy = 11,
        HandlowyZamowienieDostawcy = 12,
        HandlowyZamowienieWewnetrzne = 13,
        ProtokolPrzesuniecMiedzymagazynowych = 14
    }
}
