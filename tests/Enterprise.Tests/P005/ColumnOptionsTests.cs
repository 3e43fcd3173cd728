/*
 * Checks how the price-list editor's view options aggregate the column flags kept for each selling
 * price type. An aggregate reads true when every column is shown, false when none is and null when
 * they differ. Setting it to true or false writes every column, while null writes none. The
 * product shortcut and name columns are not left both hidden.
 */
using System.Linq;
using Sage.PL.Forte.Handel.Pricing.Module;
using Xunit;

namespace Enterprise.Tests.P005
{
    public class ColumnOptionsTests
    {
        [Theory]
        [InlineData(new[] { true, true }, true)]
        [InlineData(new[] { true, false }, null)]
        [InlineData(new[] { false, false }, false)]
        public void SellingPriceColumnsAreShownAllSomeOrNone(bool[] shown, bool? expected)
        {
            var options = new EditPriceListViewOptions();
            foreach (bool isShown in shown)
            {
                // Only the margin flag is set; the other flags keep their defaults.
                options.AddSellingPriceTypeColumnViewOption(new SellingPriceColumnViewOption { IsMarginVisible = isShown });
            }

            Assert.Equal(expected, options.IsMarginVisible);
        }

        [Fact]
        public void SettingTheAggregateSetsEveryColumnAndNullLeavesThem()
        {
            var options = new EditPriceListViewOptions();
            options.AddSellingPriceTypeColumnViewOption(new SellingPriceColumnViewOption());
            options.AddSellingPriceTypeColumnViewOption(new SellingPriceColumnViewOption { IsPriceVisible = false });

            // Setting null leaves both columns unchanged, so they still differ and the aggregate
            // still reads null.
            options.IsPriceVisible = null;
            Assert.Null(options.IsPriceVisible);

            options.IsPriceVisible = false;
            Assert.All(options.SellingPriceColumnViewOptions, o => Assert.False(o.IsPriceVisible));
        }

        [Fact]
        public void HidingBothProductColumnsKeepsOneShown()
        {
            var options = new EditPriceListViewOptions();

            // Hiding the name after the shortcut leaves the shortcut shown again, and the band
            // column stays visible.
            options.IsProductShortcutVisible = false;
            options.IsProductNameVisible = false;

            Assert.True(options.IsProductShortcutVisible);
            Assert.True(options.IsProductBandVisible);
        }
    }
}
