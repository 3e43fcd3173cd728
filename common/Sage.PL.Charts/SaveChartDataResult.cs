namespace Sage.PL.Charts
{
    /// <summary>
    /// Result of saving a chart.
    /// </summary>
    public class SaveChartDataResult
    {
    }
}
