namespace Sage.PL.Handel.Dal
{
    /// <summary>Creates the context of the trade tables of the company database.</summary>
    public interface ITradeDbContextFactory
    {
        TradeDbContext Create();
    }
}
