/*
 * Runs the price-list card index's copy command against faked repository, permission, login and
 * message services supplied by ProductsModuleHost. The copy theory captures the saved price list
 * and its notice through the fake's Save and SaveNotice. The refusal theory captures the warning
 * shown and checks that Save was never called. Host() sets the shared answers, and Copy() invokes
 * the command by name.
 */
using System;
using System.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Users.Interfaces.Services;
using Xunit;

namespace Enterprise.Tests.P008
{
    /// <summary>
    /// "Kopiowanie cennika" of the price-lists card index (CopyPriceListExecuted): the copy's name,
    /// its state, and the refusals.
    /// </summary>
    public class PriceListCopyTests
    {
        [Theory]
        [InlineData("Hurt", "KOPIA - Hurt")]
        [InlineData("Hurt|KOPIA - Hurt", "KOPIA (2) - Hurt")]
        [InlineData("Hurt|KOPIA - Hurt|KOPIA (2) - Hurt|KOPIA (3) - Hurt", "KOPIA (4) - Hurt")]
        [InlineData("Hurt|KOPIA - Hurt|KOPIA (11) - Hurt|KOPIA (12) - Hurt", "KOPIA (13) - Hurt")]
        public void The_copy_is_named_after_the_last_copy_and_starts_inactive(string existingNames, string expectedName)
        {
            PriceList saved = null;
            string savedNotice = null;
            // GetIQueryable returns these names, and the copy counts against them when choosing
            // its suffix.
            var host = Host(true, existingNames);
            host.FakeOf<IPriceListRepository>()
                .On("Save", a => { saved = (PriceList)a[0]; return 77; })
                .On("SaveNotice", a => { savedNotice = (int)a[0] + ":" + a[1]; return null; });

            // Copies price list 5, whose notice the fake gives as "uwagi cennika 5".
            Copy(host, 5);

            // Numbering continues after the highest existing copy: with (11) and (12) present the
            // next is (13), even though (2) to (10) are absent.
            Assert.Equal(expectedName, saved.Name);
            Assert.False(saved.IsActive);
            Assert.Equal(77, saved.Id);
            // The notice is read from list 5 and saved under the new list's id 77 returned by
            // Save.
            Assert.Equal("77:uwagi cennika 5", savedNotice);
        }

        [Theory]
        [InlineData(false, 5, "Użytkownik 'anna' nie ma prawa do zmiany danych cenników.")]
        [InlineData(true, null, "Nie wybrano żadnego cennika.")]
        public void Without_the_right_or_a_selection_nothing_is_copied(bool right, int? selectedId, string warning)
        {
            var host = Host(right, "Hurt");
            string shown = null;
            host.FakeOf<IShowMessage>().On("ShowWarning", a => { shown = (string)a[0]; return MessageResult.OK; });

            // A missing right produces a warning naming the current user's login, and a null
            // selection its own warning.
            Copy(host, selectedId);

            Assert.Equal(warning, shown);
            Assert.DoesNotContain(host.FakeOf<IPriceListRepository>().Calls, c => c.Item1 == "Save");
        }

        private static ProductsModuleHost Host(bool right, string names)
        {
            var host = new ProductsModuleHost();
            // VerifyAccess answers with the given flag whatever it is asked.
            host.FakeOf<IPermissionsManager>().On("VerifyAccess", a => right);
            host.FakeOf<ILoginService>().On("get_CurrentUser", a => new LoggedUser { Id = 1, Login = "anna" });
            // Each '|'-separated name becomes one existing price list, and GetById always returns
            // an active list named "Hurt".
            host.FakeOf<IPriceListRepository>()
                .On("GetById", a => new PriceList { Id = (int)a[0], Name = "Hurt", IsActive = true })
                .On("GetNotice", a => "uwagi cennika " + a[0])
                .On("GetIQueryable", a => names.Split('|').Select(n => new PriceList { Name = n }).AsQueryable());
            return host;
        }

        private static void Copy(ProductsModuleHost host, int? selectedId)
        {
            var module = host.Resolve();
            try
            {
                // The command is invoked by method name, with the selected id as the current item.
                ProductsModuleHost.Call(module, "CopyPriceListExecuted", new CardIndexOperationCommandParam { CurrentItemId = selectedId });
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException)
            {
                // Under Mono the grid refresh that follows the copy cannot load the WPF grid type.
            }
        }
    }
}
