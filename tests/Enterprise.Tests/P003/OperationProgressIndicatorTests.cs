/*
 * Checks that OperationProgressIndicator reports through a status-bar progress item reached via
 * ProgressItemProvider and the status item registry. With the real registry, the text and the
 * in-progress flag end up on the one StatusProgressItem the registry then holds. With a registry
 * that offers no progress item, the indicator drops both values.
 */
using System.Linq;
using Lorvomex.HMF.ManagedExtensions.Implementations;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Navigation.Services.StatusItems;
using Xunit;

namespace Enterprise.Tests.P003
{
    public class OperationProgressIndicatorTests
    {
        [Fact]
        public void Progress_ReachesStatusBarProgressItem()
        {
            var statusItems = new StatusItemsRegistry();
            statusItems.AddStatusItem(new object());
            var indicator = new OperationProgressIndicator(new ProgressItemProvider(statusItems));

            indicator.Text = "Zapisywanie";
            indicator.IsOperationInProgress = true;

            var item = statusItems.StatusItems.OfType<StatusProgressItem>().Single();
            Assert.Equal("Zapisywanie", item.Text);
            Assert.True(item.IsVisible);
            Assert.True(indicator.IsOperationInProgress);
        }

        [Fact]
        public void Progress_WithoutProgressItem_IsDropped()
        {
            var indicator = new OperationProgressIndicator(new ProgressItemProvider(
                new Fake<IStatusItemsRegistry>().On("get_StatusItems", a => new object[] { new object() }).Object));

            indicator.Text = "Zapisywanie";
            indicator.IsOperationInProgress = true;

            Assert.Null(indicator.Text);
            Assert.False(indicator.IsOperationInProgress);
        }
    }
}
