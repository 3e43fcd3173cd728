using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Unity;

namespace Sage.PL.SaleDocuments.ApplicationLayer.ViewModels.Documents
{
    /// <summary>
    /// Master of the sale-line properties rows: the line's operation date and price that new rows
    /// take, its quantitative reservation and the quantity still free to spread over the rows.
    /// </summary>
    public class SaleDocumentPositionPropertiesMasterViewModel : DirtyCheckViewModel
    {
        private readonly ICountryRepository countryRepository;

        public SaleDocumentPositionPropertiesMasterViewModel(ICountryRepository countryRepository)
        {
            this.countryRepository = countryRepository;
        }

        [Dependency]
        public SaleDocumentPositionPropertiesPositionsViewModel PositionsViewModel { get; set; }

        public DateTime? DocumentOperationDate { get; set; }

        public decimal Price { get; set; }

        /// <summary>The row of the quantitative reservation in the line's warehouse.</summary>
        public SaleDocumentPositionPropertiesPositionViewModel QuantityReservationSettlement { get; set; }

        public decimal ReservationsInOtherInventoriesQuantity { get; set; }

        public decimal AvaliableQuantityInAllInventories { get; set; }

        /// <summary>Active countries sorted by name.</summary>
        public List<Country> ActiveCountriesSource
        {
            get { return countryRepository.GetAll4Ist().Where(x => x.IsActive).OrderBy(x => x.Name).ToList(); }
        }

        /// <summary>
        /// What each row has available less what it already takes, plus what the quantitative
        /// reservation has available.
        /// </summary>
        public decimal AvailableQuantity
        {
            get
            {
                decimal total = 0;
                if (PositionsViewModel != null)
                {
                    total += PositionsViewModel.Positions.Sum(item => item.AvailableQuantity - item.Quantity);
                }
                if (QuantityReservationSettlement != null)
                {
                    total += QuantityReservationSettlement.AvailableQuantity;
                }
                return total;
            }
        }
    }
}
