/*
 * Presents the contractor-owned tags from a cached tag repository as card index tags, and applies
 * a tag to contractors. Tags are shown and matched by the visible value of their shortcut, and the
 * tag's name becomes the description. Cleanup events from the cached repository are passed on only
 * when their owner is the contractor key, so subscribers here never hear about tags of other
 * owners. Available tags are the active subset of all contractor tags.
 */
using Sage.PL.Common.Business.Interfaces.Tags.DTO;
using Sage.PL.Common.Business.Interfaces.Tags.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.Entities;
using Sage.PL.Common.Interfaces.Events;
using Sage.PL.Common.Tools;
using Lorvomex.Common.Defs;
using Lorvomex.Common.Subjects.Contractors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    public partial class ContractorsTagsRepository : ICardIndexTagRepository<Sage.PL.Subjects.Interfaces.Contractors.DTO.Contractor>
    {
        private readonly ICachedTagsRepository tagRepository;

        public event TagsCleanupEventHandler CleanupRequested;

        public ContractorsTagsRepository(ICachedTagsRepository tagRepository)
        {
            this.tagRepository = tagRepository;
            // The subscription is made once in the constructor, so every instance forwards events
            // from the repository it was given.
            tagRepository.CleanupRequested += TagRepository_ClearTagsRequested;
        }

        private void TagRepository_ClearTagsRequested(object sender, TagsCleanupEventArgs e)
        {
            if (e.Owner == TagOwnerName.Contractor)
            {
                CleanupRequested?.Invoke(sender, e);
            }
        }

        public IEnumerable<CardIndexTag> GetAllTags()
        {
            return tagRepository.Get(TagOwnerName.Contractor).Select(MapToCardIndexTag);
        }

        public IEnumerable<CardIndexTag> GetAvailableTags()
        {
            return tagRepository.Get(TagOwnerName.Contractor, t => t.IsActive).Select(MapToCardIndexTag);
        }

        public void SetTag(int id, string tag)
        {
            try
            {
                var fContractorsId = new CIdentifier(id, Guid.Empty);
                // The tag argument is compared with each tag's visible value, and the stored
                // shortcut is what gets written. If nothing matches, First throws and the empty
                // catch leaves the contractor unchanged.
                var dbTag = tagRepository.Get(TagOwnerName.Contractor).First(x => ConvertTag(x) == tag).Shortcut;
                FContractors.SetZnacznikKh(fContractorsId, dbTag);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Each id is tagged in a separate call, so a failure for one id is swallowed and the
        /// remaining ids are still processed.
        /// </summary>
        public void SetTags(IEnumerable<int> iterator, string tag)
        {
            foreach (var id in iterator)
            {
                SetTag(id, tag);
            }
        }

        /// <summary>
        /// Reports the ForEach strategy, which matches SetTags applying the tag one id at a time.
        /// </summary>
        public SetTagsMethod SetTagsMethodSelector() => SetTagsMethod.ForEach;

        private static CardIndexTag MapToCardIndexTag(Tag x) => 
            new CardIndexTag
            {
                Name = ConvertTag(x),
                IsActive = x.IsActive,
                Description = x.Name
            };

        /// <summary>
        /// Serves both for display names and for the lookup in SetTag, so a caller's tag string
        /// must be in this visible form.
        /// </summary>
        private static string ConvertTag(Tag arg) => MarkerHelper.GetVisibleValue(arg.Shortcut);
    }
}
