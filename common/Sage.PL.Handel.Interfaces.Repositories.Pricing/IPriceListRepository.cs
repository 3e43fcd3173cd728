using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;

namespace Sage.PL.Handel.Interfaces.Repositories.Pricing
{
    /// <summary>
    /// The company's price lists.
    /// </summary>
    public interface IPriceListRepository
    {
        /// <summary>The price list with its products, product kinds, contractors and contractor kinds; null when none.</summary>
        PriceList GetById(int id);

        IQueryable<PriceList> GetIQueryable(WorkingContext workingContext);

        /// <summary>Saves the price list with its rows; returns its id.</summary>
        int Save(PriceList priceList);

        /// <summary>Whether a document uses the price list.</summary>
        bool IsPriceListUsed(int id);

        string GetNotice(int id);

        void SaveNotice(int id, string notice);
    }
}
