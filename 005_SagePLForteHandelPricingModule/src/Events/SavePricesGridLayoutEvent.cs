/*
 * Event payload naming the view options whose prices-grid layout is to be saved; the name is set
 * once, at construction.
 */
namespace Sage.PL.Forte.Handel.Pricing.Module.Events
{
    public class SavePricesGridLayoutEvent
    {
        public readonly string PriceListViewOptionsName;

        public SavePricesGridLayoutEvent(string priceListViewOptionsName)
        {
            PriceListViewOptionsName = priceListViewOptionsName;
        }
    }
}
