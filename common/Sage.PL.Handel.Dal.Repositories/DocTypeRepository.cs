using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.SQL.DAL;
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
            var types = new List<DocumentType>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT Id, Code, Name, Active, Character, BaseType FROM dbo.DocumentTypes WHERE Character = @character", connection);
                command.Parameters.AddWithValue("@character", (int)character);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        types.Add(new DocumentType
                        {
                            Id = reader.GetInt32(0),
                            Code = reader[1].ToString(),
                            Name = reader[2].ToString(),
                            Active = reader.GetBoolean(3),
                            Type = (DocumentTypeEnum)reader.GetInt32(4),
                            BaseType = (DocumentBaseTypeEnum)reader.GetInt32(5)
                        });
                    }
                }

                command = new SqlCommand("SELECT n.Id, n.Shortcut, n.DocumentTypeId FROM dbo.DocumentNumerations n JOIN dbo.DocumentTypes t ON t.Id = n.DocumentTypeId WHERE t.Character = @character", connection);
                command.Parameters.AddWithValue("@character", (int)character);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int typeId = reader.GetInt32(2);
                        types.First(t => t.Id == typeId).DocumentNumerations.Add(new DocumentNumeration { Id = reader.GetInt32(0), Shortcut = reader[1].ToString() });
                    }
                }
            }
            return types;
        }
    }
}
