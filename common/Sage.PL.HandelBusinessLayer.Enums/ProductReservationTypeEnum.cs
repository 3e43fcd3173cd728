namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>Reservation kind of a line as the document engine stores it.</summary>
    public enum ProductReservationTypeEnum
    {
        prtNone = 0,
        prtQuantitative = 1,
        prtDocument = 2
    }
}
