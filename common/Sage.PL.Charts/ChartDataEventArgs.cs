using System;

namespace Sage.PL.Charts
{
    /// <summary>
    /// Arguments of a chart event.
    /// </summary>
    public class ChartDataEventArgs : EventArgs
    {
    }
}
