using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Orders
{
    /// <summary>
    /// The document types (kinds of documents with their codes) of the company database.
    /// </summary>
    public interface IDocumentTypeRepository
    {
        IEnumerable<DocumentType> GetAll();

        System.Linq.IQueryable<DocumentType> GetQueryable(Sage.PL.Common.Application.WorkingContext workingContext);

        /// <summary>The document type with the given code; null when there is none.</summary>
        DocumentType GetByDocumentCode(string code);
    }
}
