using System;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Which card index (old, new or both) the user sees for each list, from the company database
    /// (table SSCommon.CardIndexViews); a list with no row is shown in both forms.
    /// </summary>
    public class CardIndexViewSelectorRepository : ICardIndexViewSelector
    {
        public CardIndexViewVisibility GetViewVisibility(string cardIndexName)
        {
            object value = SqlAccess.Scalar("SELECT Visibility FROM SSCommon.CardIndexViews WHERE Name = @name",
                new SqlParameter("@name", cardIndexName));
            return value == null ? CardIndexViewVisibility.Visible : (CardIndexViewVisibility)Convert.ToInt32(value);
        }
    }
}
