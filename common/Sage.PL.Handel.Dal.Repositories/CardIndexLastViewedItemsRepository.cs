using System.Data.SqlClient;
using System.Threading.Tasks;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Remembers, per user and card index, when each item was opened last
    /// (dbo.CardIndexLastViewedItems).
    /// </summary>
    public class CardIndexLastViewedItemsRepository : ICardIndexLastViewedItemsRepository
    {
        private const string Save =
            "UPDATE dbo.CardIndexLastViewedItems SET ViewedAt = GETDATE() WHERE UserId = @user AND CardIndexName = @cardIndex AND ItemId = @item; " +
            "IF @@ROWCOUNT = 0 INSERT INTO dbo.CardIndexLastViewedItems (UserId, CardIndexName, ItemId, ViewedAt) VALUES (@user, @cardIndex, @item, GETDATE());";

        private readonly ILoginService loginService;

        public CardIndexLastViewedItemsRepository(ILoginService loginService)
        {
            this.loginService = loginService;
        }

        public Task SaveLastViewedItemsAsync(string cardIndexName, int itemId)
        {
            // The user is read before Task.Run, so it is the user at the time of the call. With no
            // current user, the id stored is 0.
            int userId = loginService.CurrentUser?.Id ?? 0;
            // The write runs on a thread-pool thread, and its exceptions reach the caller only
            // through the returned task.
            return Task.Run(() =>
            {
                SqlAccess.Execute(Save,
                    new SqlParameter("@user", userId),
                    new SqlParameter("@cardIndex", cardIndexName),
                    new SqlParameter("@item", itemId));
            });
        }
    }
}
