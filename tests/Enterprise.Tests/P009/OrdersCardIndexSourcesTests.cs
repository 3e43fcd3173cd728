/*
 * Checks that both orders card-index sources narrow their query to the rows of the logged-on user.
 * Each source is built by reflection over three fakes: a repository that records the view and
 * extra columns it is initialized with and always serves the same three rows, a layout navigator
 * with no columns, and a login service whose user id is 7. The test reads Query, then checks the
 * rows left, the view named and the column the source asked for.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.OrdersModule.Module.Sources;
using Sage.PL.Users.Interfaces.Services;
using Xunit;

namespace Enterprise.Tests.P009
{
    /// <summary>
    /// The own and foreign orders card indexes list only the rows of the logged-on user, read from
    /// their views with a hidden UserId column.
    /// </summary>
    public class OrdersCardIndexSourcesTests
    {
        public class Row
        {
            public int Id { get; set; }
            public int UserId { get; set; }
        }

        /// <summary>
        /// Keeps what the source passes to Initialize so the test can check it afterwards; View and
        /// Columns stay null until Initialize has run.
        /// </summary>
        private class Rows : IDynamicDataRepository
        {
            public string View;
            public ColumnDescriptionDTO[] Columns;

            public string DataClassName { get; set; }

            public void Initialize(string dataSourceName, string dataSourceSchema, ObjectParameter[] parameters, ColumnDescriptionDTO[] extraColumns, Type baseType)
            {
                View = dataSourceName;
                Columns = extraColumns;
            }

            /// <summary>
            /// Rows 1 and 3 belong to user 7 and row 2 to user 8, so a filter on the current user
            /// must leave ids 1 and 3.
            /// </summary>
            public IQueryable GetDataQueryable() => new[] { new Row { Id = 1, UserId = 7 }, new Row { Id = 2, UserId = 8 }, new Row { Id = 3, UserId = 7 } }.AsQueryable();

            public IDynamicDbBase GetDynamicDb() => null;
        }

        private class NoLayout : IColumnDescriptionNavigator
        {
            public IList<ColumnDescriptionDTO> GetColumnsDescriptions(Guid cardIndexId, Guid defaultCardIndexId) => new List<ColumnDescriptionDTO>();
        }

        private class User7 : ILoginService
        {
            public LoggedUser CurrentUser => new LoggedUser { Id = 7, Login = "anna" };
            public bool IsUserLoggedOn() => true;
            public event EventHandler<EventArgs> UserLoggedOn { add { } remove { } }
            public event EventHandler<EventArgs> UserLoggedOff { add { } remove { } }
        }

        [Theory]
        [InlineData(typeof(OwnOrdersCardIndexQueryableSource), "OwnOrdersCardIndexView")]
        [InlineData(typeof(ForeignOrdersCardIndexQueryableSource), "ForeignOrdersCardIndexView")]
        public void Only_the_rows_of_the_logged_on_user_are_listed(Type sourceType, string view)
        {
            var rows = new Rows();
            // The constructor arguments are positional, so their order must match the sources'
            // constructors; dynamic lets Query be read from either source type.
            var source = (dynamic)Activator.CreateInstance(sourceType, rows, new NoLayout(), new User7(), (IHMFCardIndexFeaturesSwitch)null);

            IQueryable query = source.Query;

            Assert.Equal(new[] { 1, 3 }, query.Cast<Row>().Select(r => r.Id).ToArray());
            Assert.Equal(view, rows.View);
            // Assert.Single fails unless the source asked for exactly one extra column.
            var userId = Assert.Single(rows.Columns);
            Assert.Equal("UserId", userId.FieldName);
            Assert.False(userId.IsVisible);
        }
    }
}
