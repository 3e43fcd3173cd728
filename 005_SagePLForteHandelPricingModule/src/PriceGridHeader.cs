/*
 * Pairs a header caption with an icon, and returns the caption from ToString so text-only displays
 * show it.
 */
using System.Windows.Media;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    public class PriceGridHeader
    {
        public string Text { get; set; }
        public DrawingImage Icon { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
