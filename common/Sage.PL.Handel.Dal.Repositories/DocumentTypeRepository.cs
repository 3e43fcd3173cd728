using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Common.SQL.DAL;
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
            var result = new List<DocumentType>();
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                using (var reader = new SqlCommand("SELECT Id, Code, Name, Active, Character, BaseType FROM dbo.DocumentTypes", connection).ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(new DocumentType
                        {
                            Id = reader.GetInt32(0),
                            Code = reader[1] as string,
                            Name = reader[2] as string,
                            Active = reader.GetBoolean(3),
                            Type = (DocumentTypeEnum)reader.GetInt32(4),
                            BaseType = (DocumentBaseTypeEnum)reader.GetInt32(5)
                        });
                }
            }
            return result;
        }

        public IQueryable<DocumentType> GetQueryable(WorkingContext workingContext)
        {
            return GetAll().AsQueryable();
        }

        public DocumentType GetByDocumentCode(string code)
        {
            return GetAll().FirstOrDefault(t => t.Code == code);
        }
    }
}
