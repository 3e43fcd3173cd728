using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.Navigation.Pricing
{
    /// <summary>
    /// Opens the pricing screens: price lists and the bulk edits of product prices.
    /// </summary>
    public interface IPricingNavigator
    {
        void NewPriceList();

        void OpenPriceList(int priceListId, bool editable = true);

        void OpenPriceListsCardIndex();

        /// <summary>Bulk edit of the selling prices of the products.</summary>
        void EditProductListPrice(List<int> selectedItemsIds);

        /// <summary>Bulk edit of the markup, margin and VAT rate of the products.</summary>
        void EditProductListMarge(List<int> selectedItemsIds);
    }
}
