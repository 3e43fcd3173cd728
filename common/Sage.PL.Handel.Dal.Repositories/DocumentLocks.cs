/*
 * Keeps edit locks as rows in dbo.AppLocks, keyed by resource type and id and owned by a Guid made
 * once per running instance. Get inserts a row when none exists and then checks who owns it.
 * Release deletes only rows owned by this instance. The private DocumentLock carries just the key
 * that Release needs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Edit locks of trade documents in dbo.AppLocks, by document base type and id, held by this
    /// program instance; a document another instance holds gives no lock.
    /// </summary>
    public static class DocumentLocks
    {
        /// <summary>
        /// A new Guid is made each time the type is loaded. Rows left by an earlier run never match
        /// it, so this instance's Release cannot delete them.
        /// </summary>
        private static readonly Guid Session = Guid.NewGuid();

        public static IAppLock Get(int resourceType, int documentId)
        {
            // One batch inserts a row with this instance as owner if none exists, then reads back
            // the current owner of the key.
            var owner = SqlAccess.Scalar(
                "IF NOT EXISTS (SELECT 1 FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id) " +
                "INSERT INTO dbo.AppLocks (ResourceType, ResourceId, Owner, LockMode) VALUES (@type, @id, @owner, 0); " +
                "SELECT Owner FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id",
                new SqlParameter("@type", resourceType), new SqlParameter("@id", documentId), new SqlParameter("@owner", Session));
            // A key this instance already owns is granted again. A key owned by another instance
            // gives null.
            return owner is Guid holder && holder == Session ? new DocumentLock(resourceType, documentId) : null;
        }

        public static void Release(IEnumerable<IAppLock> locks)
        {
            foreach (var appLock in locks)
            {
                // Owner is part of the filter, so a lock passed in but held by another instance
                // stays in place.
                SqlAccess.Scalar("DELETE FROM dbo.AppLocks WHERE ResourceType = @type AND ResourceId = @id AND Owner = @owner",
                    new SqlParameter("@type", appLock.ResourceType), new SqlParameter("@id", appLock.ResourceId), new SqlParameter("@owner", Session));
            }
        }

        private sealed class DocumentLock : IAppLock
        {
            public DocumentLock(int resourceType, int resourceId)
            {
                ResourceType = resourceType;
                ResourceId = resourceId;
            }

            public int ResourceId { get; }

            public int ResourceType { get; }
        }
    }
}
