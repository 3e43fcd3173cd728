using Sage.PL.Handel.Dal;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Creates the context of the trade tables of the company database.</summary>
    public class TradeDbContextFactory : ITradeDbContextFactory
    {
        public TradeDbContext Create()
        {
            return new TradeDbContext();
        }
    }
}
