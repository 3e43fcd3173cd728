/*
 * Loads the document types of one character and attaches their numbering series. The types come
 * from one query and the series from a second query. The series are then matched to their types in
 * memory by type id.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Reads the document types (dbo.DocumentTypes) with their series (dbo.DocumentNumerations).</summary>
    public class DocTypeRepository : IDocTypeRepository
    {
        public IList<DocumentType> GetByCharacter(DocumentTypeEnum character)
        {
            // ToString turns a database null in Code or Name into an empty string rather than
            // null.
            var types = SqlAccess.Query("SELECT Id, Code, Name, Active, Character, BaseType FROM dbo.DocumentTypes WHERE Character = @character",
                reader => new DocumentType
                {
                    Id = reader.GetInt32(0),
                    Code = reader[1].ToString(),
                    Name = reader[2].ToString(),
                    Active = reader.GetBoolean(3),
                    Type = (DocumentTypeEnum)reader.GetInt32(4),
                    BaseType = (DocumentBaseTypeEnum)reader.GetInt32(5)
                },
                new SqlParameter("@character", (int)character));

            // The join filters series by the same character as the types above, so the type of
            // each series is in the list already read.
            var numerations = SqlAccess.Query("SELECT n.Id, n.Shortcut, n.DocumentTypeId FROM dbo.DocumentNumerations n JOIN dbo.DocumentTypes t ON t.Id = n.DocumentTypeId WHERE t.Character = @character",
                reader => new { TypeId = reader.GetInt32(2), Numeration = new DocumentNumeration { Id = reader.GetInt32(0), Shortcut = reader[1].ToString() } },
                new SqlParameter("@character", (int)character));
            foreach (var numeration in numerations)
            {
                int typeId = numeration.TypeId;
                // First needs a match, and the shared character filter ensures one. TypeId is
                // copied into a local before the lambda uses it.
                types.First(t => t.Id == typeId).DocumentNumerations.Add(numeration.Numeration);
            }
            return types;
        }
    }
}
