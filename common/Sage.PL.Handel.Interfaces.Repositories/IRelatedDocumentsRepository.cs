using System.Collections.Generic;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.Enums;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Links between documents and the application locks of related documents.</summary>
    public interface IRelatedDocumentsRepository
    {
        /// <summary>The documents related to the document; null when there are none.</summary>
        IList<RelatedDocument> GetRelatedDocumentsForDocument(int documentId, Tables tableId);

        /// <summary>Locks the document and its related documents; throws CreateLockException when one is locked.</summary>
        List<IAppLock> LockDocumentWithRelatedDocuments(int documentId, Tables tableId, WorkingContext workingContext);

        void ReleaseDocumentsLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
