/*
 * Holds audit history: a ChangeSet records who made a change, when, and of what type, with
 * separate field-change lists for the offer, its articles and its attachments.
 * ChangeSetsAtSameTimeAndUser groups change sets that share one audit date and user name.
 */
using System;
using System.Collections.Generic;

namespace Contacts.BusinessLayer.Common
{
    public class ChangeSet
    {
        public ChangeSet()
        {
            // The lists start empty rather than null, so callers can add changes without null
            // checks.
            OfferFieldChanges = new List<FieldChange>();
            ArticlesFieldChanges = new List<FieldChange>();
            AttachmentsFieldChanges = new List<FieldChange>();
        }

        public string AuditUserName { get; set; }
        public DateTime AuditDate { get; set; }
        /// <summary>
        /// Held as a string, not as the ChangeType enum.
        /// </summary>
        public string ChangeType { get; set; }
        public List<FieldChange> OfferFieldChanges { get; set; }
        public List<FieldChange> ArticlesFieldChanges { get; set; }
        public List<FieldChange> AttachmentsFieldChanges { get; set; }
    }

    public class ChangeSetsAtSameTimeAndUser
    {
        public ChangeSetsAtSameTimeAndUser()
        {
            ChangeSets = new List<ChangeSet>();
        }

        public DateTime AuditDate { get; set; }
        public string AuditUserName { get; set; }
        public List<ChangeSet> ChangeSets { get; set; }
    }
}
