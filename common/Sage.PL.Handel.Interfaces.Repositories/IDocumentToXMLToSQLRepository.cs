using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Saves a document from its XML or JSON form through the database procedures.</summary>
    public interface IDocumentToXMLToSQLRepository
    {
        object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentBaseType);

        /// <summary>Returns the id of the saved document, 0 when it was not saved.</summary>
        int SaveDocumentFromXML(string xml, int? id, DocumentBaseTypeEnum documentBaseType, bool needCommit);
    }
}
