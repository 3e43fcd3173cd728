/*
 * Reads a document's links to other documents and locks the document together with all of them
 * through rows in dbo.AppLocks, keyed by table id as resource type and document id. Locking is all
 * or nothing: LockDocumentWithRelatedDocuments takes rows one by one and, at the first one already
 * held, releases the ones it took and throws CreateLockException. Every lock row carries the
 * static Owner GUID, so ReleaseDocumentsLocks deletes only rows this process inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Exceptions;
using Sage.PL.Handel.Interfaces.Repositories;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Links between documents (HM.RelatedDocuments) and the application locks of a document and its
    /// related documents (dbo.AppLocks).
    /// </summary>
    public class RelatedDocumentsRepository : IRelatedDocumentsRepository
    {
        /// <summary>Owner of the locks this program instance takes.</summary>
        private static readonly Guid Owner = Guid.NewGuid();

        public IList<RelatedDocument> GetRelatedDocumentsForDocument(int documentId, Tables tableId)
        {
            var related = InventorySql.Read("SELECT RelatedDocumentId, RelatedTableId, RelatedDocumentNumber FROM HM.RelatedDocuments WHERE DocumentId = @id AND TableId = @table",
                r => new RelatedDocument { DocumentId = r.Get<int>("RelatedDocumentId"), TableId = r.Get<int>("RelatedTableId"), DocumentNumber = r.Get<string>("RelatedDocumentNumber") },
                "@id", documentId, "@table", (int)tableId);
            // An empty result comes back as null, not as an empty list, so callers must check for
            // null.
            return related.Count == 0 ? null : related;
        }

        public List<IAppLock> LockDocumentWithRelatedDocuments(int documentId, Tables tableId, WorkingContext workingContext)
        {
            // The document itself is locked first, then its related documents in query order.
            var resources = new List<AppLock> { new AppLock((int)tableId, documentId) };
            // The null returned for a document without links is replaced by an empty list, so only
            // the document is locked.
            resources.AddRange((GetRelatedDocumentsForDocument(documentId, tableId) ?? new List<RelatedDocument>()).Select(d => new AppLock(d.TableId, d.DocumentId)));
            var taken = new List<IAppLock>();
            foreach (var resource in resources)
            {
                // A resource that already has a row inserts nothing, whatever the row's owner, so
                // even a lock this process already holds counts as taken.
                var inserted = InventorySql.Execute(
                    "IF NOT EXISTS (SELECT 1 FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id) INSERT INTO dbo.AppLocks (ResourceType, ResourceId, Owner, LockMode) VALUES (@type, @id, @owner, 1)",
                    "@type", resource.ResourceType, "@id", resource.ResourceId, "@owner", Owner);
                // Example: a document with two related documents where the second related one is
                // held. The first two rows are deleted, and the exception names the blocked
                // document's id and table.
                if (inserted <= 0)
                {
                    ReleaseDocumentsLocks(workingContext, taken);
                    throw new CreateLockException(resource.ResourceId, (Tables)resource.ResourceType);
                }
                taken.Add(resource);
            }
            return taken;
        }

        public void ReleaseDocumentsLocks(WorkingContext workingContext, List<IAppLock> locks)
        {
            // A null list is treated as empty, and a row is deleted only when its Owner is this
            // process.
            foreach (var appLock in locks ?? new List<IAppLock>())
            {
                InventorySql.Execute("DELETE FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id AND Owner = @owner", "@type", appLock.ResourceType, "@id", appLock.ResourceId, "@owner", Owner);
            }
        }

        /// <summary>
        /// ResourceType holds the Tables value of the document's table, and ResourceId holds the
        /// document id.
        /// </summary>
        private class AppLock : IAppLock
        {
            public AppLock(int resourceType, int resourceId)
            {
                ResourceType = resourceType;
                ResourceId = resourceId;
            }

            public int ResourceId { get; }
            public int ResourceType { get; }
        }
    }
}
