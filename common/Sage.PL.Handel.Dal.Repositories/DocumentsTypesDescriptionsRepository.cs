/*
 * Reads the stored descriptions and adds new ones for a description type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The stored descriptions offered on documents (HM.DocumentsTypesDescriptions).</summary>
    public class DocumentsTypesDescriptionsRepository : IDocumentsTypesDescriptionsRepository
    {
        public IQueryable<DocumentsTypesDescriptions> GetQueryable(WorkingContext workingContext)
        {
            // Loads the whole table into a list before querying, and the working context goes
            // unused.
            return InventorySql.Read("SELECT Id, IdDocumentType, Description FROM HM.DocumentsTypesDescriptions",
                r => new DocumentsTypesDescriptions { Id = r.Get<int>("Id"), IdDocumentType = r.Get<int>("IdDocumentType"), Description = r.Get<string>("Description") }).AsQueryable();
        }

        public void SaveDocumentsTypesDescriptions(string description, DocumentsTypesDescriptionsEnum character)
        {
            // Always inserts, so saving the same text twice stores two rows.
            InventorySql.Execute("INSERT INTO HM.DocumentsTypesDescriptions (IdDocumentType, Description) VALUES (@type, @description)", "@type", (int)character, "@description", description);
        }
    }
}
