using System.ComponentModel;

namespace Sage.PL.Handel.BusinessLayer.Enums
{
    /// <summary>
    /// How a line reserves stock. Reservation by deliveries is named Settlements, Settlement and
    /// Partial in the files; the three are one value.
    /// </summary>
    public enum ReservationType
    {
        [Description("Brak rezerwacji")]
        None = 0,

        [Description("Rezerwacja ilościowa")]
        Quantitative = 1,

        [Description("Rezerwacja dostaw")]
        Settlements = 2,
        Settlement = Settlements,
        Partial = Settlements,

        [Description("Nie podlega rezerwacji")]
        NotReservable = 3
    }
}
