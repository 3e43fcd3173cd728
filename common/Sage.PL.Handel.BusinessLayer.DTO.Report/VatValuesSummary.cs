namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>
    /// Document values summed for one VAT rate, for a printout.
    /// </summary>
    public class VatValuesSummary
    {
    }
}
