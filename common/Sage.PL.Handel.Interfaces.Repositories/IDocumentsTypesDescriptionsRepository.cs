/*
 * Reads the stored descriptions as a query within a WorkingContext, and saves a description text
 * under a DocumentsTypesDescriptionsEnum character.
 */
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>The stored descriptions offered on documents.</summary>
    public interface IDocumentsTypesDescriptionsRepository
    {
        IQueryable<DocumentsTypesDescriptions> GetQueryable(WorkingContext workingContext);

        void SaveDocumentsTypesDescriptions(string description, DocumentsTypesDescriptionsEnum character);
    }
}
