namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>
    /// Character of a document type. The inventory screens name the internal release RW, InternalRelease
    /// and WZ, and the internal receipt PW, PZ and PWM; each of these groups is one value. An inventory
    /// document carries its character as its base type, so RW and PW have the numbers of
    /// <see cref="DocumentBaseTypeEnum.ibtIO"/> and <see cref="DocumentBaseTypeEnum.ibtIO_RW"/>.
    /// </summary>
    public enum DocumentTypeEnum
    {
        R = 0,
        dtIO_REC = 3,
        Order = 4,
        OrderOff = 5,
        Forecast = 6,
        RW = DocumentBaseTypeEnum.ibtIO,
        InternalRelease = RW,
        WZ = RW,
        PW = DocumentBaseTypeEnum.ibtIO_RW,
        PZ = PW,
        PWM = PW,
        HandlowyFakturaSprzedazyKraj = 11,
        HandlowyFakturaKorektujacaSprzedazy = 12,
        HandlowyFakturaZakupuKraj = 13,
        HandlowyFakturaKorektujacaZakupu = 14,
        HandlowyZamowienieOdbiorcy = 15,
        HandlowyZamowienieDostawcy = 16,
        HandlowyZamowienieWewnetrzne = 17,
        ProtokolPrzesuniecMiedzymagazynowych = 18
    }
}
