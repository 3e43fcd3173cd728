/*
 * Checks the repository that presents the shared cached tag store as contractor card-index tags.
 * The local Tags class plays the store: it returns two tags only for owner "Contractor" and raises
 * CleanupRequested whenever Cleanup is called. The repository passes that event on only for its
 * own owner and maps each tag's shortcut to the card-index name and its name to the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Business.Interfaces.Tags.DTO;
using Sage.PL.Common.Business.Interfaces.Tags.Repositories;
using Sage.PL.Common.Interfaces.Events;
using Sage.PL.Forte.Subjects.DAL.Repositories;
using Xunit;

namespace Enterprise.Tests.P001
{
    public class ContractorsTagsRepositoryTests
    {
        private class Tags : ICachedTagsRepository
        {
            public event TagsCleanupEventHandler CleanupRequested;

            public void Cleanup(string owner) => CleanupRequested?.Invoke(this, new TagsCleanupEventArgs(owner));

            public IEnumerable<Tag> Get(string owner, Func<Tag, bool> filter = null)
            {
                // One active tag with a padded shortcut and one inactive tag let the test see both
                // the trimming and the active-only filter.
                var tags = owner != "Contractor" ? new Tag[0] : new[]
                {
                    new Tag { Shortcut = " VIP ", Name = "Ważny klient", IsActive = true },
                    new Tag { Shortcut = "OLD", Name = "Archiwalny", IsActive = false }
                };
                return filter == null ? tags : tags.Where(filter);
            }
        }

        [Fact]
        public void Tags_AreContractorTagsShownByShortcut_AndCleanupOfOtherOwnersIsIgnored()
        {
            var tags = new Tags();
            var repository = new ContractorsTagsRepository(tags);
            var cleanups = new List<string>();
            repository.CleanupRequested += (s, e) => cleanups.Add(e.Owner);

            // The padded " VIP " shortcut comes back trimmed. All tags include the inactive one,
            // while only active tags are available.
            Assert.Equal(new[] { "VIP", "OLD" }, repository.GetAllTags().Select(t => t.Name));
            var available = Assert.Single(repository.GetAvailableTags());
            Assert.Equal("VIP", available.Name);
            Assert.Equal("Ważny klient", available.Description);

            // A cleanup for another owner is not passed on, so the list ends up holding only the
            // contractor one.
            tags.Cleanup("Product");
            tags.Cleanup("Contractor");
            Assert.Equal(new[] { "Contractor" }, cleanups);
        }
    }
}
