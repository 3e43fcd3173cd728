using Sage.PL.Handel.Interfaces.DataPersistence;

namespace Sage.PL.Handel.ApplicationLayer.ExtendedSale
{
    /// <summary>
    /// Builds a new sale document with the automation factory it is given.
    /// </summary>
    public class SaleDocGenerator : IHmfSaleDocGenerator
    {
        private readonly dynamic xFactory;

        public SaleDocGenerator(dynamic xFactory)
        {
            this.xFactory = xFactory;
        }
    }
}
