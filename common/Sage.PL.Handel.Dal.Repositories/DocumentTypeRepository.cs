/*
 * Reads all document types by plain SQL. The queryable and code lookups filter that full list in
 * memory.
 */
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The document types of the company database (dbo.DocumentTypes).
    /// </summary>
    public class DocumentTypeRepository : IDocumentTypeRepository
    {
        public IEnumerable<DocumentType> GetAll()
        {
            // Columns are read by position. Code and Name use as string, so database nulls stay
            // null.
            return SqlAccess.Query("SELECT Id, Code, Name, Active, Character, BaseType FROM dbo.DocumentTypes",
                reader => new DocumentType
                {
                    Id = reader.GetInt32(0),
                    Code = reader[1] as string,
                    Name = reader[2] as string,
                    Active = reader.GetBoolean(3),
                    Type = (DocumentTypeEnum)reader.GetInt32(4),
                    BaseType = (DocumentBaseTypeEnum)reader.GetInt32(5)
                });
        }

        public IQueryable<DocumentType> GetQueryable(WorkingContext workingContext)
        {
            return GetAll().AsQueryable();
        }

        public DocumentType GetByDocumentCode(string code)
        {
            // Each lookup reads the whole table. The match is exact, and no match gives null.
            return GetAll().FirstOrDefault(t => t.Code == code);
        }
    }
}
