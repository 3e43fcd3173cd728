/*
 * Saves a document through database procedures, one taking XML and one taking JSON, and returns
 * what the procedure reports.
 */
using System;
using System.Linq;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Saves a document from its XML or JSON form through the database procedures HM.SaveDocumentFromXml
    /// and HM.SaveDocumentJsonForRI.
    /// </summary>
    public class DocumentToXMLToSQLRepository : IDocumentToXMLToSQLRepository
    {
        public object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentBaseType)
        {
            // Returns the first result row's values as an object array, or null when the procedure
            // returns no rows.
            return InventorySql.Read("EXEC HM.SaveDocumentJsonForRI @json, @baseType", r => Enumerable.Range(0, r.FieldCount).Select(r.GetValue).ToArray(), "@json", json, "@baseType", (int)documentBaseType).FirstOrDefault();
        }

        public int SaveDocumentFromXML(string xml, int? id, DocumentBaseTypeEnum documentBaseType, bool needCommit)
        {
            // A null result becomes 0.
            return Convert.ToInt32(InventorySql.Scalar("EXEC HM.SaveDocumentFromXml @xml, @id, @baseType, @commit", "@xml", xml, "@id", id, "@baseType", (int)documentBaseType, "@commit", needCommit) ?? 0);
        }
    }
}
